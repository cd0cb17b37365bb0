using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

namespace Norlanor.Game
{
	public class NineSlicedScaling : Base {

		Transform center;
		SpriteRenderer centerRend;

		Transform right;
		Transform left;
		Transform bottom;
		Transform top;
		Transform topRight;
		SpriteRenderer cornerRend;
		Transform topLeft;
		Transform bottomRight;
		Transform bottomLeft;

		Vector3 centerCoordinates;

		#region unity system functions
		protected override void OnStart()
		{ return; }

		protected override void OnAwake()
		{ return; }
		#endregion

		#region Base overrides
		protected override IEnumerable<Channel> Channels
		{
			get
			{
				return new[] 
				{		
					new Channel(HandleScale, "ContextMenuBackground")
				};	
			}
		}
		#endregion 

		#region kitty-corner references
		public Transform Center
		{
			get
			{
				if (center == null)
				{
					center = transform.Find("Center");
				}
				return center;
			}
		}

		public SpriteRenderer CenterRend
		{
			get
			{
				if (centerRend == null)
				{
					centerRend = Center.GetComponent<SpriteRenderer>();
				}
				return centerRend;
			}
		}

		public Transform Right
		{
			get
			{
				if (right == null)
				{
					right = transform.Find("Right");
				}
				return right;
			}
		}

		public Transform Left
		{
			get
			{
				if (left == null)
				{
					left = transform.Find("Left");
				}
				return left;
			}
		}

		public Transform Bottom
		{
			get
			{
				if (bottom == null)
				{
					bottom = transform.Find("Bottom");
				}
				return bottom;
			}
		}

		public Transform Top
		{
			get
			{
				if (top == null)
				{
					top = transform.Find("Top");
				}
				return top;
			}
		}

		public Transform TopRight
		{
			get
			{
				if (topRight == null)
				{
					topRight = transform.Find("TopRight");
				}
				return topRight;
			}
		}

		public SpriteRenderer CornerRend
		{
			get
			{
				if (cornerRend == null)
				{
					cornerRend = TopRight.GetComponent<SpriteRenderer>();
				}
				return cornerRend;
			}
		}

		public Transform TopLeft
		{
			get
			{
				if (topLeft == null)
				{
					topLeft = transform.Find("TopLeft");
				}
				return topLeft;
			}
		}

		public Transform BottomRight
		{
			get
			{
				if (bottomRight == null)
				{
					bottomRight = transform.Find("BottomRight");
				}
				return bottomRight;
			}
		}

		public Transform BottomLeft
		{
			get
			{
				if (bottomLeft == null)
				{
					bottomLeft = transform.Find("BottomLeft");
				}
				return bottomLeft;
			}
		}
		#endregion

		void Awake()
		{
			centerCoordinates = Center.position;
		}

		// called by siblings; these are the root facing fields that should be scaled
		private void HandleScale(CustomEvent ce)
		{
			float xBound = (float)ce["XScale"];
			float yBound = (float)ce["YScale"];
			NineSlice(xBound, yBound);	

			// the scaling and placement for the dependent children
			PlaceChildren(transform.parent, (float)ce["VerticalPadding"]);

			CheckUnlockCoinsBounds((float)ce["HorizontalPadding"]);

			// repool the button user context now that all the sibling offsets have been calculated. 
			// Yeah, it's alot and four different objects need to be not just placed 
			// but scaled to make it work
			BroadcastParentNotice();
		}

		/// <summary>
		/// Sizes the center piece to the requested bounds and moves the edges and corners around
		/// it, rounding scales to hundredths.
		/// </summary>
		public void NineSlice(float xBound, float yBound)
		{
			// find the least number of center slices along each axis required to faithfully represent the x,y dimensions
			float xScale = Mathf.Ceil(xBound / (CenterRend.bounds.size.x + (2f * CornerRend.bounds.size.x)) * 100f) * 0.01f;
			float yScale = Mathf.Ceil(yBound / (CenterRend.bounds.size.y + (2f * CornerRend.bounds.size.y)) * 100f) * 0.01f;

			// temporary buffered scale
			float modifiedXScale = Mathf.Ceil(xScale * (Center.localScale.x + TopRight.localScale.x + TopLeft.localScale.x) * 100f) * 0.01f;
			float modifiedYScale = Mathf.Ceil(yScale * (Center.localScale.y + TopRight.localScale.y + TopLeft.localScale.y) * 100f) * 0.01f;

			// true scales - excluding corner buffer
			float newXScale = Mathf.Floor((modifiedXScale - TopRight.localScale.x - TopLeft.localScale.x) * 100f) * 0.01f;
			float newYScale = Mathf.Floor((modifiedYScale - TopRight.localScale.y - TopLeft.localScale.y) * 100f) * 0.01f;

			// have to prevent negative scaling or the corners won't blend with the scaled body
			if (newXScale <= 0)
			{ newXScale = 0; }
			if (newYScale < 0)
			{ newYScale = 0; }

			// Offsets below read the center's bounds after this rescale, so it must be set first.
			Center.localScale = new Vector3(newXScale, newYScale, 1);

			// for storing the offset amounts
			Vector3 xOffset = new Vector3(CenterRend.bounds.extents.x + CornerRend.bounds.extents.x, 0, 0);
			Vector3 yOffset = new Vector3(0, CenterRend.bounds.extents.y + CornerRend.bounds.extents.y, 0);

			// place the side-planes relative to the correct edge
			// and scale the stuff that only scales along an axis instead of place along one as well
			Top.localScale 		 = new Vector3(newXScale, Top.localScale.y, 1);
			// Pieces are placed from the center position recorded in Awake, not its current one,
			// so the panel must not move after Awake.
			Top.position 		 = centerCoordinates + yOffset;

			Bottom.localScale 	 = new Vector3(newXScale, Bottom.localScale.y, 1);
			Bottom.position 	 = centerCoordinates - yOffset;

			Right.localScale 	 = new Vector3(Right.localScale.x, newYScale, 1);
			Right.position 		 = centerCoordinates + xOffset;

			Left.localScale 	 = new Vector3(Left.localScale.x, newYScale, 1);
			Left.position 		 = centerCoordinates - xOffset;

			TopRight.position 	 = centerCoordinates + xOffset + yOffset;
			TopLeft.position 	 = centerCoordinates + yOffset - xOffset;
			BottomRight.position = centerCoordinates - yOffset + xOffset;
			BottomLeft.position  = centerCoordinates - yOffset - xOffset;
		}

		// place children wants to be a recursive function, would allow for even more dynamic
		// context menus
		private void PlaceChildren(Transform parent, float yPadding)
		{
			// platform independent work around for difference btwn sprite and mesh renderers
			Bounds thisBounds = CornerRend.bounds;
			// Layout starts one padding below the top of the corner sprite.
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
						// Each child's center goes down by half its height, less 0.8 of the
						// padding; for example extents 0.5 and padding 0.25 give a 0.3 drop.
						newYbound -= childRenderer.bounds.extents.y - (yPaddingConst * yPadding);
					}

					child.position = new Vector3(child.position.x, newYbound, child.position.z);

					// for iterative stacking
					if (childRenderer != null)
					{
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
				// Labels are aligned around the cost text after sizing, so the cost text's final
				// width sets their positions.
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

			// Nested children are searched depth-first before falling back to any renderer on the
			// object itself.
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
