/**
 * All interactions between objects go through the custom event stream.
 * This is a general way to subscribe game objects to events, and to
 * trigger a method when a specific event occurs.
 */

using UnityEngine;

namespace Norlanor.Framework
{
	/// <summary>
	/// Calls MethodName on this object and its children through BroadcastMessage whenever the
	/// trigger fires.
	/// </summary>
	public class GeneralCustomEventTrigger : CustomEventTrigger {
		public string MethodName = string.Empty;
		public string ArgumentKey = string.Empty;
		protected override void OnStart(){
		}
		protected override void OnAwake(){
		}
		protected override void OnTrigger(CustomEvent ce) {
			// With ArgumentKey set, only that value is passed, and nothing is sent if the value is
			// null. With a blank key, the whole event is passed.
			if (!ArgumentKey.Trim().Equals(string.Empty)) {
				object argument = ce[ArgumentKey];
				if (argument != null) {
					BroadcastMessage(MethodName, argument, SendMessageOptions.DontRequireReceiver);
				}
			} else {
				BroadcastMessage(MethodName, ce, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
