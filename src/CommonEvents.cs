/*
 * Broadcasts a FadeOut action on the Fade channel, with name as Destination.
 */
using UnityEngine;

class CommonEvents{
	public static void Load(string name)
	{
		CustomEvent sendEvent = new ActionEvent("FadeOut");
		sendEvent["Destination"] = name;
		CustomEventStream.Instance.Broadcast(sendEvent, "Fade");
	}
}
