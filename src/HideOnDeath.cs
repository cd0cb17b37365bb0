/*
 * Shows or hides a set of FadeRenderers when the object is enabled, then fades them out once a
 * Death notification arrives on the Logic channel. OnEnable fills ChildAnim and sets visibility at
 * once from VisibleAtStartup. ListenForDeath then calls Hide, which reuses the same ChildAnim
 * array, so the child list is the one captured at the last enable.
 */
using System.Collections.Generic;
using Norlanor.Framework;
using UnityEngine;

public class HideOnDeath : global::Norlanor.Framework.Base
{
	public bool VisibleAtStartup;
	public FadeRenderer[] DisplayTargets;
	public bool DeactivateChildren;
	public bool DisplayAllChildren = true;
	public bool HideAllChildren = true;
	/// <summary>
	/// OnEnable overwrites this when either child flag is set. Otherwise it keeps whatever is
	/// assigned here, by default an empty array, so the child loops do nothing.
	/// </summary>
	public FadeRenderer[] ChildAnim = new FadeRenderer[0];
	public float FadeTime = 1;
	
	protected override void OnStart()
	{
	}
	
	protected override void OnAwake()
	{
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		if (this.DisplayAllChildren || this.HideAllChildren)
		{
			// GetComponentsInChildren also returns a FadeRenderer on this object itself.
			this.ChildAnim = base.GetComponentsInChildren<FadeRenderer>();
		}
		if (this.VisibleAtStartup)
		{
			if (this.DisplayAllChildren)
			{
				for (var i = 0; i < this.ChildAnim.Length; i++)
				{
					// The first argument is zero, where Hide passes FadeTime, so the change is
					// immediate rather than faded.
					this.ChildAnim[i].Fade(0f, 1f, 0f);
				}
			}
			foreach (var fadeRenderer in this.DisplayTargets)
			{
				fadeRenderer.Fade(0f, 1f, 0f);
			}
		}
		else
		{
			if (this.DisplayAllChildren)
			{
				for (var i = 0; i < this.ChildAnim.Length; i++)
				{
					this.ChildAnim[i].Fade(0f, 0f, 0f);
				}
			}
			foreach (var fadeRenderer in this.DisplayTargets)
			{
				fadeRenderer.Fade(0f, 0f, 0f);
			}
		}
		if (this.DeactivateChildren)
		{
			ChildcareHelper.SleepFirstLevelOfChildren(base.gameObject, true);
		}
	}
	
	protected override IEnumerable<Base.Channel> Channels
	{
		get
		{
			return new Base.Channel[] { new Base.Channel(ListenForDeath, "Logic") };
		}
	}
	
	private void ListenForDeath(CustomEvent ce)
	{
		if (ce.Contains(new EventKeyValuePair[]
		           {
					new EventKeyValuePair("Notification", "Death"),
				}))
		{
			this.Hide();
		}
	}
	
	private void Hide()
	{
		if (this.DeactivateChildren)
		{
			ChildcareHelper.SleepFirstLevelOfChildren(base.gameObject, true);
		}
		if (this.HideAllChildren)
		{
			for (int i = 0; i < this.ChildAnim.Length; i++)
			{
				this.ChildAnim[i].Fade(this.FadeTime, 0f, 0f);
			}
		}
		foreach (var fr in this.DisplayTargets)
		{
			fr.Fade(FadeTime, 0f, 0f);
		}
	}
	
	private System.Collections.IEnumerator FadeAfterWait(FadeRenderer fr, float waitTime, bool show)
	{
		yield return new WaitForSeconds(waitTime);
		fr.Fade(waitTime, 0f, 0f);
		yield break;
	}
}
