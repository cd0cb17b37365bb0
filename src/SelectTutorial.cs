/*
 * Loads the "Tutorial" scene when the choice equals the first option, compared ignoring case under
 * the current culture.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectTutorial : MonoBehaviour
{	
	public List<string> Options;
		
	void OnChoiceMade(string Choice)
	{
		if (Choice.Equals(Options[0], System.StringComparison.CurrentCultureIgnoreCase))
		{
			CommonEvents.Load("Tutorial");
		}
	}

		
}
