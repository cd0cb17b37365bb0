/*
 * Writes a coin count into this object's TextMesh, which is fetched on first use and cached. Its
 * public UpdateText(int) matches the UpdateText message that UISpawner broadcasts with a coin
 * count.
 */
using UnityEngine;
using Norlanor;


public class UpdateLamperCostNew : MonoBehaviour 
{
	TextMesh meshText;

	public TextMesh MeshText
	{
		get
		{
			if(meshText == null)
			{
				meshText = GetComponent<TextMesh>();
			}
			return meshText;
		}
	}

	public void UpdateText(int numberOfCoins)
	{
        MeshText.text = numberOfCoins.ToString();
	}
}
