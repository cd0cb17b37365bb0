/*
 * When the first option is selected, activates each direct child that has a StartingLevelType
 * component; children without one and deeper descendants are left as they are.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectToChooseLevelType : SelectListener
{	
	public List<string> Options;
	
	public override void Select(string Option)
	{

		if(Option == Options[0])
		{
            foreach (Transform child in gameObject.transform)
            {
                StartingLevelType slt = child.GetComponent<StartingLevelType>();
                if (slt != null)
                {
                    child.gameObject.SetActive(true);
                }
            }
		}
	}
			
	public GameObject UIPrefabName;

}
