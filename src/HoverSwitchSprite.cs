/*
 * Swaps a sprite and slides the object along its local z axis when it becomes, or stops being, the
 * Target of a Logic notification, and can report how long it stayed hovered. HandleTarget flips
 * internalHoveredState and starts HoverIn or HoverOut. Both loops stop once that flag changes, so
 * a newer event reverses a slide midway. The hover start time stays in hovered until the unhover
 * report clears it.
 */
using System.Collections;
using System.Collections.Generic;
using AM;
using Norlanor.Framework;
using UnityEngine;

public class HoverSwitchSprite: Norlanor.Framework.Base
{
	public Sprite UnHovered;
	public Sprite Hovered;
	public float moveSpeed = 1f;
	public float finalZDisplacement = -0.2f;
    public bool reportAnalytic;
    public string reportKey;

	bool internalHoveredState = false;
    private SpriteRenderer _rend;
    public SpriteRenderer Rend {
        get {
            if(_rend == null){
                _rend = GetComponent<SpriteRenderer>();
            }
            return _rend;
        }
    }
    private System.DateTime? hovered = null;

    protected override IEnumerable<Base.Channel> Channels
    {
        get
        {
            return new Base.Channel[] { new Base.Channel(HandleTarget, "Logic") };
        }
    }
    
    protected override void OnStart()
    {
    }
    
    protected override void OnAwake()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Each enable puts the object back at its resting offset.
        LocalPosition = Vector3.zero;
    }
    
    private IEnumerator HoverOut()
    {
        while (!internalHoveredState && LocalPosition.z != 0){
			// MoveTowards moves at most moveSpeed units per second, so with the defaults the 0.2
			// trip between rest and finalZDisplacement takes 0.2 seconds and lands exactly, which
			// ends the loop.
			LocalPosition = Vector3.MoveTowards(LocalPosition, Vector3.zero, moveSpeed * Time.deltaTime);
            yield return null;
        }
		yield return null;
    }

    private IEnumerator HoverIn()
    {
		while (internalHoveredState && LocalPosition.z != finalZDisplacement){
			LocalPosition = Vector3.MoveTowards(LocalPosition, new Vector3(0f, 0f, finalZDisplacement),  moveSpeed * Time.deltaTime);
            yield return null;
		}
		yield return null;
    }
    
    private void HandleTarget(CustomEvent ce)
    {
        if (ce.Contains("Notification", "Target"))
        {
            if (base.gameObject.Equals(ce["Target"]))
            {
                internalHoveredState = true;
                this.Rend.sprite = this.Hovered;
                // Every Target event naming this object restarts the timer and starts another
                // HoverIn, so only the time since the last such event is reported.
                this.hovered = System.DateTime.Now;
                StartCoroutine("HoverIn");
            }
            else if (internalHoveredState)
            {
                this.Rend.sprite = this.UnHovered;
                internalHoveredState = false;
                if (reportAnalytic && this.hovered != null)
                {
                    // Subtracts the stored tick count from the current one to get the hovered
                    // span; 1.5 seconds of ticks gives a reported value of 1.5.
                    System.TimeSpan duration = new System.TimeSpan(System.DateTime.Now.Ticks);
                    duration = new System.TimeSpan(duration.Subtract( new System.TimeSpan(hovered.Value.Ticks)).Ticks);
                    AnalysisEvent ae;
                    // For the two continue keys, an extra event carrying the current coin count is
                    // sent first. A fresh event of the same name then carries the duration.
                    if (this.reportKey.Equals("continue_button_fail"))
                    {
                        ae = new AnalysisEvent("continue_button_hover_fail");
                        ae.AddLayer("current_bank");
                        ae.Value = PlayerData.GetCoinCount();
                        AnalysisManager.ReportDesign(ae);
                        ae = new AnalysisEvent("continue_button_hover_fail");
                    }
                    else if (this.reportKey.Equals("continue_button"))
                    {
                        ae = new AnalysisEvent("continue_button_hover");
                        ae.AddLayer("current_bank");
                        ae.Value = PlayerData.GetCoinCount();
                        AnalysisManager.ReportDesign(ae);
                        ae = new AnalysisEvent("continue_button_hover");
                    }
                    else
                    {
                        ae = new AnalysisEvent(reportKey + "_hover");
                    }
                    ae.Value = (float)duration.TotalSeconds;
                    AnalysisManager.ReportDesign(ae);
                    this.hovered = null;
                }
                StartCoroutine("HoverOut");
            }
        }
    }
}
