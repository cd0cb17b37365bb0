using UnityEngine;
using DG.Tweening;

public class CameraInputDemo : MonoBehaviour 
{
	private SWS.splineMove myMove;

	public string infoText = "Welcome to this customized input example";

	void Start () 
	{
		//get the movement component
		myMove = this.gameObject.GetComponent<SWS.splineMove>();

		//start the first move
		myMove.StartMove();
		// Holds the mover at its start. Update resumes it on the Up arrow key.
		myMove.Pause(0);
	}

	void Update () 
	{
		if(myMove.tween == null || myMove.tween.IsPlaying())
			return;

		if(Input.GetKeyDown (KeyCode.UpArrow))
			myMove.Resume();
	}


	//INFO BOX ON GUI
	void OnGUI () 
	{
		//if we are moving, return
		if(myMove.tween != null && myMove.tween.IsPlaying())
			return;

		//draw the info box
		GUI.Box (new Rect(Screen.width-150,Screen.height/2,150,100), string.Empty);
		
		// Insets the label 20 px left and 10 px top. At 110x90 it leaves 20 px free on the right
		// of the 150x100 box.
		Rect contentRect = new Rect(Screen.width-150+20, Screen.height/2+10, 110,90);
		
		GUI.Label (contentRect, infoText);
	}

	//method of instructions
	public void ShowInformation(string text)
	{
		infoText = text;
	}
}
