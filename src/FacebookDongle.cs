/*
 * Puts a score board into its local view when the first select option is chosen, and swaps this
 * object's texture to match.
 */
using System.Collections.Generic;
using UnityEngine;
using Norlanor.Framework;

public class FacebookDongle : SelectListener
{
	public Texture selected;
	public Texture unselected;
	public ScoreBoard board;



	public List<string> Options;
	
	public FacebookDongle()
	{}

	public override void Select(string Option)
	{
		if(Option==Options[0])
		{
			// This only runs while the board is not local, so the toggle always leaves it local
			// and shows the unselected texture.
			if(!board.ShowingLocal)
			{
				board.ShowingLocal=!board.ShowingLocal;
				GetComponent<Renderer>().material.mainTexture = board.ShowingLocal?unselected:selected;
			}
			
		}
	}
	protected override bool IsBeingTargetted (CustomEvent logicEvent)
	{
		return false;
	}

}
