/*
 * On Start, broadcasts a "Fog" notification on "Logic" that asks for black fog and carries
 * IgnoreFutureFog set to true.
 */
using Norlanor.Framework;
using UnityEngine;

public class CauseDarknessAtEnd : MonoBehaviour {
    static string FogKey = "Fog";
    static string FogColorKey = "Color";
    static string LogicEventChannel = "Logic";

	// Use this for initialization
	void Start () {
        var ne = new NotificationEvent(FogKey);
        // The "Fog" entry holds the name of the key that carries the colour.
        ne[FogKey] = FogColorKey;
        ne[FogColorKey] = Color.black;
        ne["IgnoreFutureFog"] = true;
        CustomEventStream.Instance.Broadcast(ne, LogicEventChannel);
	}
}
