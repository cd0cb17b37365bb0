/*
 * Turns back-button transitions into NotificationEvent objects raised on the "InputHandler"
 * channel. It also gives static tests that recognise those events by the string stored under the
 * "Notification" key of a CustomEvent.
 */
using Norlanor.Framework;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(InputHandler))]
public class InputHandlerEventEmitter : Base
{
	private const string BackButtonPressedKey = "BackButtonPressed";
	private const string BackButtonReleasedKey = "BackButtonReleased";
	private const string BackButtonHeldKey = "BackButtonHeld";
	/// <summary>
	/// Receivers use this name to find the channel these events are raised on.
	/// </summary>
	public static string ChannelName = "InputHandler";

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

	public void RaiseBackButtonPressedEvent()
	{
		var e = new NotificationEvent(BackButtonPressedKey);
		Raise(e, ChannelName);
	}

	/// <summary>
	/// Contains is checked first so a missing key is never indexed, and the == on strings compares
	/// by value.
	/// </summary>
	public static bool IsBackButtonPressedEvent(CustomEvent ce)
	{
		return ce.Contains("Notification") && (string)ce["Notification"] == BackButtonPressedKey;
	}

	public void RaiseBackButtonReleasedEvent()
	{
		var e = new NotificationEvent(BackButtonReleasedKey);
		Raise(e, ChannelName);
	}

	public static bool IsBackButtonReleasedEvent(CustomEvent ce)
	{
		return ce.Contains("Notification") && (string)ce["Notification"] == BackButtonReleasedKey;
	}


	public void RaiseBackButtonHeldEvent()
	{
		var e = new NotificationEvent(BackButtonHeldKey);
		Raise(e, ChannelName);
	}

	public static bool IsBackButtonHeldEvent(CustomEvent ce)
	{
		return ce.Contains("Notification") && (string)ce["Notification"] == BackButtonHeldKey;
	}

}
