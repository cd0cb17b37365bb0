/*
 * Shows the current speed of the object tagged Player on this object's UI Text each frame, and
 * leaves the text unchanged while no such player exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedDebugTest : MonoBehaviour {

	private LamperMovement lamper
	{
		get
		{
			var player = GameObject.FindGameObjectWithTag("Player");
			return player == null ? null : player.GetComponent<LamperMovement>();
		}
	}

	private Text text;

	void Start()
	{
		this.text = this.GetComponent<Text>();
	}

	void Update()
	{
		var lamper = this.lamper;
		if (lamper != null)
		{
			text.text = "Speed: " + lamper.currentSpeed.ToString();
		}
	}
}
