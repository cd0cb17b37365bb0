/*
 * Abstract MonoBehaviour base that ties Unity's lifecycle to the custom event stream. Awake and
 * Start forward to OnAwake and OnStart. OnEnable subscribes every handler listed in Channels, and
 * OnDisable and Die unsubscribe them. Subclasses declare their subscriptions only through
 * Channels, which is read afresh on each subscribe and unsubscribe. It also caches the Transform
 * and a nearby Animator, and sends outgoing events through Raise, which drops them while Silenced
 * is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norlanor.Framework
{
	public abstract class Base : MonoBehaviour
	{
		public struct Channel
		{
			public string name;
			public CustomEventHandler handler;

			public Channel(string n, CustomEventHandler h)
			{
				this.name = n;
				this.handler = h;
			}

			/// <summary>
			/// Both constructors fill the same fields; only the argument order differs.
			/// </summary>
			public Channel(CustomEventHandler h, string n)
			{
				this.name = n;
				this.handler = h;
			}
		}

		/// <summary>
		/// This is read on every enable and every disable, so each read should yield the same name
		/// and handler pairs for unsubscribing to undo the earlier subscriptions.
		/// </summary>
		protected abstract IEnumerable<Channel> Channels { get; }

		Transform objectTransform;
		public Transform ObjectTransform
		{
			get
			{
				if (objectTransform == null)
				{
					objectTransform = transform;
				}

				return objectTransform;
			}
		}

		public Vector3 LocalPosition
		{
			get
			{
				return ObjectTransform.localPosition;
			}
			
			set
			{
				ObjectTransform.localPosition = value;
			}
		}

		public Vector3 Position
		{
			get
			{
				return ObjectTransform.position;
			}
			
			set
			{
				ObjectTransform.position = value;
			}
		}
		
		public Quaternion Rotation
		{
			get
			{
				return ObjectTransform.rotation;
			}
			
			set
			{
				ObjectTransform.rotation = value;
			}
		}
		
		Animator animator;
		public Animator Animator
		{
			get
			{
				// Searches this object and its children first, then its parents. A null result is
				// not cached, so each later read searches again.
				if (animator == null)
				{
					animator = GetComponentInChildren<Animator>();
					if (animator == null)
					{
						animator = GetComponentInParent<Animator>();
					}
				}
				return animator;
			}
		}

		#region Startup
		void Start()
		{
			this.OnStart();
		}

		void Awake()
		{
			this.OnAwake();
		}

		/// <summary>
		/// MonoBehaviors should call startup things here!
		/// </summary>
		protected abstract void OnStart();

		/// <summary>
		/// MonoBehaviors should call startup things here!
		/// </summary>
		protected abstract void OnAwake();
		#endregion

		#region Raise Events
		/// <summary>
		/// The GameObject's name serves as the channel name.
		/// </summary>
		protected void Raise(CustomEvent ce) { Raise(ce, name); }
		#endregion

		#region Subscriptions
		protected virtual void OnEnable() { SubscribeAll(); }
		protected virtual void OnDisable() { UnsubscribeAll(); }
		#endregion

		#region EventHelperMethods
		protected void Raise(CustomEvent ce, string name)
		{
			this.Raise(new CustomEventMessage(ce, name));
		}

		protected void Raise(CustomEventMessage cem)
		{
			if (Silenced) { return; }
			CustomEventStream.Instance.Broadcast(cem.content, cem.channelName);
		}

		protected void UnsubscribeAll()
		{
			// Skips the work when no stream exists, so OnDisable and Die do not reach for the
			// instance in that case.
			if (CustomEventStream.Exists)
			{
				foreach (Channel ch in Channels)
				{
					CustomEventStream.Instance.Unsubscribe(ch.handler, ch.name);
				}
			}
		}

		protected void SubscribeAll()
		{
			foreach (Channel ch in Channels)
			{
				CustomEventStream.Instance.Subscribe(ch.handler, ch.name, true);
			}
		}
		#endregion

		public bool Silenced;
		public virtual void Die()
		{
			UnsubscribeAll();

			if (gameObject != null)
			{
				Destroy(this.gameObject);
			}						
		}
	}
}
