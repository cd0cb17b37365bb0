using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

namespace Norlanor.Game
{
	/// <summary>
	/// Stretched single-sprite background: scales itself to the measured size, then lays out its
	/// sibling entries.
	/// </summary>
	public class ScalableBackground : Base {

		FadeRenderer fade;
		public FadeRenderer Fade
		{
			get
			{
				if (fade == null)
				{ fade = GetComponent<FadeRenderer>(); }
				return fade;
			}
		}

		#region Unity System Functions
		protected override void OnStart()
		{ return; }

		protected override void OnAwake()
		{
			// The background always starts at 0.6 alpha.
			Fade.SetAlpha(0.6f);
		}
		#endregion

		#region Framework Overrides
		protected override IEnumerable<Channel> Channels
		{
			get
			{
				return new[] 
				{		
					new Channel (HandleScale, "ContextMenuBackground"), 
				};	
			}
		}

		#endregion

		#region Internal Helpers
		// called on the ContextMenuBackground channel
		private void HandleScale(CustomEvent ce)
		{
			float xScale = (float)ce["XScale"];
			float yScale = (float)ce["YScale"];

			SpriteRenderer bgRenderer = GetComponent<SpriteRenderer>();
			// Dividing target size by current size gives a scale factor; for example target 4 over
			// current 2 doubles localScale.x.
			xScale = xScale / bgRenderer.bounds.size.x;
			yScale = yScale / bgRenderer.bounds.size.y;
			transform.localScale = new Vector3((transform.localScale.x * xScale), (transform.localScale.y * yScale), 1.0f);

			// the scaling and placement for the dependent children
			PlaceChildren(transform.parent, (float)ce["VerticalPadding"]);

			// Must come after the resize and child placement, since it reads the final text
			// positions.
			CheckUnlockCoinsBounds((float)ce["HorizontalPadding"]);

			// repool the button now that all the sibling offsets have been calculated
			BroadcastParentNotice();
		}
		#endregion

		// place children wants to be a recursive function, would allow for even more dynamic
		// context menus
		private void PlaceChildren(Transform parent, float yPadding)
		{
			// platform independent work around for difference btwn sprite and mesh renderers
			Bounds thisBounds = GetComponent<SpriteRenderer>().bounds;
			// Stacking starts one padding below the background's resized top edge.
			float yBound = thisBounds.max.y - yPadding;

			// a constant for aligning with the paddle's bottom edge
			float yPaddingConst = 0.8f;

			foreach (Transform child in parent)
			{
				if (child.name != "ScalableBackground" && child.gameObject.activeInHierarchy == true)
				{
					Renderer childRenderer = GetValidRendererComponent(child);

					// place everything but the context menu's root node
					float newYbound = yBound;
					if (childRenderer != null)
					{
						newYbound -= childRenderer.bounds.extents.y - (yPaddingConst * yPadding);
					}

					child.position = new Vector3(child.position.x, newYbound, child.position.z);

					// for iterative stacking
					if (childRenderer != null)
					{
						// The next row starts below this child's full height plus one padding.
						yBound -= childRenderer.bounds.size.y + yPadding;
					}
				}
			}
		}

		// when you request an unlock and don't have the resources, your unlock options will scale backwards, unless 
		// this bounds checking function is used to manipulate how the text boxes scale after the background has already
		// been scaled
		private void CheckUnlockCoinsBounds(float xPadding)
		{
			Transform unlockDetails = transform.parent.Find("CoinsToUnlock");
			if (unlockDetails != null && unlockDetails.gameObject.activeInHierarchy == true)
			{
				Bounds thisBound = GetValidRendererComponent(unlockDetails.Find("UnlockCostText")).bounds;
				// handle the "UnlockFor" text
				Transform UnlockTextMesh = unlockDetails.Find("UnlockForText");
				UnlockTextMesh.position = new Vector3(thisBound.min.x - GetValidRendererComponent(UnlockTextMesh).bounds.extents.x - xPadding, thisBound.center.y , UnlockTextMesh.position.z);
				// handle the shard
				Transform shard = unlockDetails.Find("ShardImage");
				shard.position = new Vector3(thisBound.max.x + GetValidRendererComponent(shard).bounds.extents.x + xPadding, thisBound.center.y, shard.position.z);
			}
		}

		// returns the first sprite or mesh renderer on an object, or a child object
		private Renderer GetValidRendererComponent(Transform obj)
		{
			Renderer renderer = obj.GetComponent<MeshRenderer>();
			if (renderer != null)
				return renderer;

			renderer = obj.GetComponent<SpriteRenderer>();
			if (renderer != null)
				return renderer;

			if (obj.childCount > 0)
			{
				foreach (Transform child in obj)
				{
					renderer = GetValidRendererComponent(child);
					if (renderer != null)
						return renderer;
				}
			}

			renderer = obj.GetComponent<Renderer>();

			return renderer;
		}

		// broadcast a message to the parent to stop being draggable so that the underlying
		// object can be picked back up
		private void BroadcastParentNotice()
		{
			NotificationEvent sendEvent = new NotificationEvent("SetParent");
			CustomEventStream.Instance.Broadcast(sendEvent, "ContextMenuSpawner");
		}
	}
}
