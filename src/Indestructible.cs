/*
 * Keeps the first object of each name alive across scene loads and destroys any later one with
 * that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Indestructible : MonoBehaviour
{
	private static HashSet<string> targets = new HashSet<string>();
	
	private void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		if (!targets.Add(name))
		{
			Destroy(gameObject);
		}
	}
}
