/*
 * Polls every button in ButtonNames once per frame in LateUpdate. Each button moves through a
 * None, Pressed, Held, Released, None cycle, and the Pressed, Held and Released steps are passed
 * to the InputHandlerEventEmitter on the same object, which raises them as notifications.
 */
using System;
using System.Text;
using Norlanor.Framework;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(InputHandlerEventEmitter))]
public class InputHandler : Base
{

	public enum Button
	{
		Back = 1
	}


	public enum Axis
	{
		LeftXAxis = 1,
		LeftYAxis = 2,
		DPadXAxis = 3,
		DPadYAxis = 4
	}

	public enum aStatus
	{
		None,
		Back
	}

	public enum bStatus
	{
		None,
		Pressed,
		Held,
		Released
	}

	/// <summary>
	/// Sized from the Button enum and indexed in step with ButtonNames, so both need one entry per
	/// button. Being static, the states are shared by every InputHandler instance.
	/// </summary>
	static int[] ButtonStatus = new int[System.Enum.GetNames(typeof(Button)).Length];
	public static string[] AxisNames = new string[]{ 
			"Left_X_Axis",
			"Left_Y_Axis",
			"DPad_X_Axis",
			"DPad_Y_Axis"
		};
	/// <summary>
	/// Unity Input Manager button names given to Input.GetButton; each string must also match a
	/// case in ProcessButtonEvent to raise anything.
	/// </summary>
	public static string[] ButtonNames = new string[] {
			"Back Button",
		};


	private InputHandlerEventEmitter EventEmitter;
	private System.Text.StringBuilder s;
	static Dictionary<string,int> jt;

	protected override void OnStart()
	{
		
	}

	protected override void OnAwake()
	{
	}

	protected override IEnumerable<Channel> Channels
	{
		get
		{
			return new Channel[] {
				};
		}
		
	}



	// Use this for initialization
	void Start()
	{
		// RequireComponent guarantees the emitter exists on this object.
		if (EventEmitter == null)
		{
			EventEmitter = this.gameObject.GetComponent<InputHandlerEventEmitter>();
		}
	}

	void CheckButtonStatus()
	{
		for (int i = 0, end = ButtonNames.Length; i < end; i++)
		{

			//if the key is pressed right now
			if (UnityEngine.Input.GetButton(ButtonNames[i]))
			{
				//if buttonStatus was set to none or release
				//set buttonStatus to pressed
				//if button is already pressed.
				//set button Status to held
				switch (ButtonStatus[i])
				{
					// Tracing a press held for three frames: frame 1 goes to Pressed (event),
					// frame 2 to Held (event), and frame 3 stays Held with no event because Held
					// has no case here. After release, the next frame gives Released (event) and
					// the one after gives None silently.
					case (int)bStatus.None:
					case (int)bStatus.Released:

						ButtonStatus[i] = (int)bStatus.Pressed;
						ProcessButtonEvent(ButtonNames[i], ButtonStatus[i]);

						break;

					case (int)bStatus.Pressed:
						ButtonStatus[i] = (int)bStatus.Held;
						ProcessButtonEvent(ButtonNames[i], ButtonStatus[i]);
						break;
				}


			}
			else
			{
				//Key is not pressed right now
				//if button was pressed
				//set release
				//if button was held
				//set release

				switch (ButtonStatus[i])
				{
					case (int)bStatus.Pressed:
					case (int)bStatus.Held:
						ButtonStatus[i] = (int)bStatus.Released;
						ProcessButtonEvent(ButtonNames[i], ButtonStatus[i]);
						break;
					case (int)bStatus.Released:
						ButtonStatus[i] = (int)bStatus.None;
						break;
				}
			}
		}
	}

	/// <summary>
	/// The int status converts to float and is compared against the bStatus values cast the same
	/// way; names with no case fall to default and are ignored.
	/// </summary>
	void ProcessButtonEvent(string buttonName, float buttonStatus)
	{
		switch (buttonName)
		{

			case "Back Button":
				if (buttonStatus == (float)bStatus.Pressed)
				{
					EventEmitter.RaiseBackButtonPressedEvent();
				}
				else if (buttonStatus == (float)bStatus.Held)
				{
					EventEmitter.RaiseBackButtonHeldEvent();
				}
				else if (buttonStatus == (float)bStatus.Released)
				{
					EventEmitter.RaiseBackButtonReleasedEvent();
				}
				else
				{
					Debug.Log("Nope");
				}
				break;

			default:
				break;
		}	
	}


	void CheckAxisStatus()
	{
	}

	int ProcessAxisStatus(string axisName, float axisValue)
	{
		return 0;
	}

	/// <summary>
	/// LateUpdate runs after every Update of the frame, so each button's state advances exactly
	/// once per frame.
	/// </summary>
	void LateUpdate()
	{
		CheckButtonStatus();
	}
}
