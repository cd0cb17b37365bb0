/*
 * Flashes a milestone label each time the tracked distance passes the next multiple of
 * MilestoneIntervals. Update writes the passed milestone plus Appended into the TextMesh, advances
 * the target, and starts FadeInOut, which fades in, holds for 0.6 s, then fades out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

public class DistanceCheckpointer : Base
{
	public float MilestoneIntervals = 100;

	public string Appended = " ft";

	public TextMesh textMesh;

	LamperScoreTracker scoreTracker;

	double nextMilestoneNumber;

	FadeRenderer faderender;

	protected override IEnumerable<Channel> Channels {
		get {
			return new Channel[] { };
		}
	}

	protected override void OnStart ()
	{
		nextMilestoneNumber = MilestoneIntervals;
		scoreTracker = LamperScoreTracker.instance;
		faderender = GetComponent<FadeRenderer>();
		// The label stays transparent until the first milestone is reached.
		faderender.SetAlpha(0);
	}

	protected override void OnAwake ()
	{
	}

	void Update()
	{
		if(scoreTracker.DistanceTraveled > nextMilestoneNumber)
		{
			var tempMilestone = nextMilestoneNumber;
			// Only one interval is added per frame, so at distance 250 the label shows 100, then
			// 200 on the next frame.
			nextMilestoneNumber += MilestoneIntervals;
			textMesh.text = tempMilestone.ToString() + Appended;
			StartCoroutine("FadeInOut");
		}
	}

	IEnumerator FadeInOut()
	{
		float time = 0f;
		float limit = 0.6f;
		faderender.Fade(0.2f,1.0f,0);
		while(time < limit)
		{
			time += Time.deltaTime;
			yield return null;
		}

		faderender.Fade(0.6f, 0, 0);
	}


}
