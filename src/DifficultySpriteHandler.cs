/*
 * Builds a centered row of difficulty markers at start and recolors them as difficulty changes.
 * Start reads MaxDifficulty, spawns MaxDifficulty - 1 child sprites spaced a third of a sprite
 * width apart around centerPos, then destroys centerPos. UpdateSprites indexes the list that Start
 * fills, so it must not run before Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultySpriteHandler : MonoBehaviour {

	public static DifficultySpriteHandler instance;
	int maxDifficulty;

	public GameObject difficultySpritePrefab;
	List<SpriteRenderer> difficultySprs;
	public Color inactiveSprColour;
	public Transform centerPos;
	int spritesNum;

	void Awake () 
	{
		instance = this;
	}

	void Start () 
	{
		maxDifficulty = Baselamper.Instance.GetComponent<LamperSpeedAndDifficultyHandler> ().MaxDifficulty;
		difficultySprs = new List<SpriteRenderer> ();
		Vector3 initSpritePos = centerPos.position;
		float sprWidth = difficultySpritePrefab.GetComponent<SpriteRenderer>().GetComponent<Renderer>().bounds.size.x;
		float spaceWidth = sprWidth /3f;
		spritesNum = maxDifficulty - 1;

		for (int i = 0; i < spritesNum; i++) 
		{
			Vector3 currSprPos = initSpritePos;
			// Centers the row on centerPos. With width 3, spacing 1 and three sprites, the offsets
			// are -4, 0 and 4.
			currSprPos.x += (sprWidth/2) + (spaceWidth/2) - ((spritesNum*(sprWidth + spaceWidth))/2f) + (sprWidth + spaceWidth)*i;
			GameObject currSprInst = Instantiate(difficultySpritePrefab,currSprPos,Quaternion.identity);
			currSprInst.transform.parent = this.transform;
			difficultySprs.Add(currSprInst.GetComponent<SpriteRenderer>());
		}

		Destroy (centerPos.gameObject);
	}
	
	public void UpdateSprites(int diff)
	{
		for(int i = 0; i<spritesNum;i++)
		{
			Color currDesiredSprColour;

			// Indices below diff are lit white and the rest use inactiveSprColour at 0.4 alpha, so
			// diff 2 lights the first two.
			if(diff>i)
			{
				currDesiredSprColour = Color.white;
			}
			else
			{
				currDesiredSprColour = inactiveSprColour;
				currDesiredSprColour.a = 0.4f;
			}
					
			difficultySprs[i].color = currDesiredSprColour;

		}
	}

}
