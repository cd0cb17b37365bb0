/*
 * When the first option is selected, activates each direct child that has a DifficultyChoice
 * component; children without one and deeper descendants are left as they are.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectToChooseDifficulty : SelectListener
{	
	public List<string> Options;
	
	public override void Select(string Option)
	{

		if(Option == Options[0])
		{
            foreach (Transform child in gameObject.transform)
            {
                DifficultyChoice dc = child.GetComponent<DifficultyChoice>();
                if (dc != null)
                {
                    child.gameObject.SetActive(true);
                }
            }
		}
	}
	
	public GameObject UIPrefabName;
}
