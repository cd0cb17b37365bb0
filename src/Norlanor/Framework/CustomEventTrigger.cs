using UnityEngine;
using System.Collections.Generic;

namespace Norlanor.Framework
{
	/// <summary>
	/// Base for components that subscribe to the single channel named by TriggerChannel and call
	/// OnTrigger only for events where ce.Contains(Triggers) holds. Channels is sealed, so
	/// subclasses pick their channel through that field. A non-empty TriggerKey adds a pair to
	/// Triggers whenever Channels is read.
	/// </summary>
	public abstract class CustomEventTrigger : Base
	{
		public string TriggerChannel = string.Empty;
		public string TriggerKey = string.Empty;
		public string TriggerValue = string.Empty;
		public List<EventKeyValuePair> Triggers;
		
		protected sealed override IEnumerable<Channel> Channels
		{
			get 
			{
				Channel[] ret = new Channel[] {
					new Channel(TriggerChannel, TriggerHandler)
				};
				
				if (!string.IsNullOrEmpty(TriggerKey))
				{
					Triggers.Add(new EventKeyValuePair(TriggerKey,TriggerValue));
				}
				
				return ret;
			}
		}
		
		void TriggerHandler(CustomEvent ce)
		{
			if (ce.Contains(this.Triggers))
			{
				OnTrigger(ce);
			}
		}
		
		protected abstract void OnTrigger(CustomEvent ce);				
	}
}
