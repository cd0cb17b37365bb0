/*
 * Shows and submits a score summed over ScoreReference rows, each weighted by its ScoreMultiplier.
 * Update redraws the TextMesh only when the displayed total changes. An event on the InsertScore
 * channel sends the floored final total, tagged with the lamper's id, to ScoreManager, and reports
 * a best score when ScoreManager returns 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#pragma warning disable 0219, 0168
using Norlanor.Framework;

[RequireComponent (typeof(TextMesh))]
public class TotalScore : Base
{
	public List<ScoreScreenRow> ScoreReference;

	public const string InsertScoreChannel = "InsertScore";

	protected override IEnumerable<Channel> Channels
	{
		get 
		{
			return new Channel[] {
				new Channel (OnInsertScoreEvent, InsertScoreChannel)
			};
		}
	}

	public void OnInsertScoreEvent(CustomEvent ce)
	{
		// Each row's final score is floored before it is multiplied, then the float sum is
		// truncated to an int: rows 10.7 × 2 and 5.9 × 1 give 20 + 5 = 25.
		int score = (int) FinalScore();
		int who = Baselamper.Instance.id;
		
		int result = ScoreManager.instance.InsertScore(score, who);

		if (result == 1) {
			// This is a new high score.
			LamperScoreTracker.ReportBestScore(score);
		}
	}

	private TextMesh cachedTM;
	public TextMesh ConnectedTextMesh
	{
		get
		{
			if (cachedTM == null) {
				cachedTM = GetComponent<TextMesh>();
			}
			return cachedTM;
		}
	}

	private float previousDisplayedScore;

	public float DisplayScore()
	{
		float score = 0;
		foreach (ScoreScreenRow row in ScoreReference) {
			// Unlike FinalScore, the displayed values are not floored per row; only the shown text
			// is floored.
			float curr = row.DisplayedScore * row.ScoreMultiplier;
			score += curr;
		}

		return score;
	}

	public float FinalScore()
	{
		float score = 0;
		for (int i = 0, l = ScoreReference.Count; i < l; i++)
		{
			ScoreScreenRow row = ScoreReference [ i ];
			float curr = Mathf.Floor (row.FinalScore) * row.ScoreMultiplier;
			score += curr;
		}
		
		return score;
	}

	public string ScoreToReadableText(float score)
	{
		return (Mathf.Floor (score)).ToString ();
	}

	protected void Update()
	{
		float later = DisplayScore ();
		// previousDisplayedScore starts at 0, so while the total stays 0 the text is never
		// written.
		if (previousDisplayedScore != later) {
			ConnectedTextMesh.text = ScoreToReadableText (later);
			previousDisplayedScore = later;
		}
	}

	#region implemented abstract members of Base

	protected override void OnStart ()
	{
	}

	protected override void OnAwake ()
	{
	}

	#endregion
}
