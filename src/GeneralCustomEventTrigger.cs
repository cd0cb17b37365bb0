/*
 * Listens on one event channel while enabled. When an incoming event matches the configured
 * key/value triggers, it broadcasts TriggerMethodName to this object and its children. The
 * argument sent is the value under ArgumentKey, or the whole event when no key is set. Subscribing
 * on enable and unsubscribing on disable both go through the Channels property.
 */
using Norlanor.Framework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneralCustomEventTrigger : MonoBehaviour
{
	public string TriggerChannel = string.Empty;
	public string TriggerKey = string.Empty;
	public string TriggerValue = string.Empty;
	public string TriggerMethodName = string.Empty;
	public string ArgumentKey = string.Empty;
	
	public List<EventKeyValuePair> Triggers = new List<EventKeyValuePair>();

	protected struct Channel{
		public string name;
		public CustomEventHandler handler;
		public Channel(string n, CustomEventHandler h){
			name = n;
			handler = h;
		}
		
		/// <summary>
		/// Same as the other constructor, with the arguments in reverse order.
		/// </summary>
		public Channel(CustomEventHandler h, string n){
			name = n;
			handler = h;
		}
	}
	
	/// <summary>
	/// Each read adds the TriggerKey/TriggerValue pair to Triggers again when TriggerKey is set, so
	/// every enable and every disable appends another copy of it.
	/// </summary>
	protected IEnumerable<Channel> Channels{
		get{
			Channel[] chans = new Channel[]{
				new Channel (TriggerChannel, TriggerHandler)
			};
			if(!string.IsNullOrEmpty(TriggerKey))
				Triggers.Add( new EventKeyValuePair(TriggerKey, TriggerValue) );
		
			return chans;
		}
	}
	
	void OnEnable(){
		SubscribeAll();
	}
	
	void OnDisable(){
		UnsubscribeAll();
	}
	
	protected void SubscribeAll(){
		foreach(Channel c in Channels)
		{
			// The handler is subscribed on every enable and unsubscribed on disable.
			CustomEventStream.Instance.Subscribe(c.handler, c.name, true);
		}
	}
	
	protected void UnsubscribeAll(){
		foreach(Channel c in Channels)
		{
			CustomEventStream.Instance.Unsubscribe(c.handler, c.name);
		}
	}

	void TriggerHandler(CustomEvent ce)
	{
		if(ce.Contains(Triggers))
		{
			OnTrigger(ce);
		}
	}
	
	protected void OnTrigger(CustomEvent ce)
	{
		// A blank or whitespace-only ArgumentKey selects the branch that passes the whole event.
		if(!ArgumentKey.Trim().Equals(string.Empty))
		{				
			// DontRequireReceiver stops Unity from logging an error when nothing in the hierarchy
			// has the named method.
			BroadcastMessage(TriggerMethodName, ce[ArgumentKey], SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			BroadcastMessage(TriggerMethodName, ce, SendMessageOptions.DontRequireReceiver);
		}
	}
}
