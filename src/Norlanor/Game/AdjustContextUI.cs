using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

namespace Norlanor.Game
{
	/// <summary>
	/// Fills the context menu's named children from an event, then measures the shown contents and
	/// asks the background to scale to fit.
	/// </summary>
	public class AdjustContextUI : Base {

		public float horizontalPadding;		// the gap between text and the sides of the window
		public float verticalPadding;		// the gap between text and the top/bottom of the window
		public int maxLineLength;			// maximum number of character per line

		#region Unity System Funtion Overrides
		protected override void OnStart()
		{ return; }

		protected override void OnAwake()
		{ return; }
		#endregion

		#region Base OVerrides
		protected override IEnumerable<Channel> Channels
		{
			get
			{
				return new[] 
				{		
					new Channel (ContextHandler, "ContextMenu"), 
				
				};	
			}
		}
		#endregion 

		private void ContextHandler(CustomEvent ce)
		{
			HandleMenu(ce);
		}
		
		// searches the parent context menu object and activates all fields found in the custom event
		// and updates the text
		private void HandleMenu(CustomEvent ce)
		{
			// loop through everything in ce
			IEnumerator<KeyValuePair<string, object>> lce = ce.GetEnumerator();
			while (lce.MoveNext())
			{
				KeyValuePair<string, object> kvp = lce.Current;
				string key = kvp.Key;
				// Each event key names a child object, and its value is looked up in the text
				// table to find the text to show.
				string value = ce[key].ToString();
				Transform toChange = FindChildHelper(transform, key);
				// if we find the object to change
				if (toChange != null)
				{
					toChange.gameObject.SetActive(true);
					TextMesh toChangeText = toChange.GetComponent<TextMesh>();

					// and the value wasn't a null or empty string, do the text swap
					string newText = ContextMenuTextDictionary.Instance[value];
					// Values with no entry in the text table leave the existing text unchanged,
					// though the child is still activated.
					if ( newText != null && newText != string.Empty)
					{
						if (toChangeText != null)
						{
							toChangeText.text = newText;
						}
					}
				}
			}

			// do the special handling for this object
			HandleNestedChildren(transform, ce);

			// calculate the scale for each object here!
			float yScale = CalculateYScale(transform);

			// the scaling and placement for the dependent children
			float xScale = CalculateXScale(transform);

			// Scale the background based on contents
			Transform background = FindChildHelper(transform, "ScalableBackground");
			// Scale values are sent out instead of applied here, so every listener on
			// "ContextMenuBackground" (sliced or stretched background) does its own sizing and
			// layout.
			background.gameObject.SetActive(true);

			NotificationEvent sendEvent = new NotificationEvent("ScaleBackground");
			sendEvent["XScale"] = xScale;
			sendEvent["YScale"] = yScale;

			sendEvent["VerticalPadding"] = verticalPadding;
			sendEvent["HorizontalPadding"] = horizontalPadding;

			CustomEventStream.Instance.Broadcast(sendEvent, "ContextMenuBackground");
		}
		
		// this has been separated into a separate function becasue nested children 
		// will need different attributes than the parents eventually
		private void HandleNestedChildren(Transform parent, CustomEvent ce)
		{
			// loop through everything in ce
			IEnumerator<KeyValuePair<string, object>> lce = ce.GetEnumerator();
			while (lce.MoveNext())
			{
				KeyValuePair<string, object> kvp = lce.Current;
				string key = kvp.Key;
				string value = ce[key].ToString();
				// This searches from this object, not from the parent argument.
				Transform toChange = FindChildHelper(transform, key);
				// if we find the object to change
				if (toChange != null)
				{
					toChange.gameObject.SetActive(true);

					TextMesh toChangeText = toChange.GetComponent<TextMesh>();

					// and the value wasn't a null or empty string, do the text swap
					string newText = ContextMenuTextDictionary.Instance[value];
					if (newText != null && newText != string.Empty)
					{
						toChangeText.text = newText.Trim();
					}
					else if(key == "UnlockCostText")
					{
						// The unlock cost is a number with no table entry, so its raw value is
						// shown instead.
						toChangeText.text = value.Trim();
					}
				}
			}
		}
		
		// sums the # of items in the context menu, then calculates the maximum of the minimum's that will fit in that context
		private float CalculateYScale(Transform parent, bool buffer = true)
		{
			// Starts with top padding; each new row adds its height plus one more padding.
			int children = 0;
			float yBound = verticalPadding;

			// a hard reset for lining up text label seems to work most of the time.
			float previousFieldYLocation = -800;

			// presumes that the context spawner is parented correctly
			Transform[] descendants = parent.GetComponentsInChildren<Transform>();
			int limit = descendants.Length;
			// Index 0 from GetComponentsInChildren is the parent itself, so it is skipped.
			for (int i = 1; i < limit; i++)
			{
				Transform child = descendants[i];
				if (child.gameObject.activeInHierarchy == true)
				{
					// if this is a transform we care about (has it's own location)
					if (child.position.y != previousFieldYLocation)
					{
						children++;
						MeshRenderer childrenGraphic = child.GetComponent<MeshRenderer>();
						if (childrenGraphic != null)
						{
							yBound += childrenGraphic.bounds.size.y + verticalPadding;
						}
							
						// handle children
						if (child.childCount > 0)
						{
							// dislcude bottom buffer (high value) = false
							yBound += CalculateYScale(child, false);
						}
					}
				}
				// Children at the same y as the previous one are treated as one row and counted
				// once; for example two labels side by side at y 2.0 add only one height.
				previousFieldYLocation = child.position.y;
			}

			// buffer up a bit on the bottom if there are three context items
			if (children == 3 && buffer == true)
			{ yBound += verticalPadding; }

			return yBound;
		}

		// gets the greatest x scale of any item in the context menu
		private float CalculateXScale(Transform parent)
		{
			float xScale = 0; // temporary place to store greatest xScale

			Transform[] descendants = parent.GetComponentsInChildren<Transform>();
			int limit = descendants.Length;
			for (int i = 1; i < limit; i++)
			{
				Transform child = descendants[i];
				if(child.gameObject.activeInHierarchy == true)
				{
					Renderer childRenderer = GetValidRenderer(child);

					// check the root node first since renderers can exist all over the place
					if (childRenderer != null)
					{
						if (childRenderer.bounds.size.x > xScale)
						{ xScale = childRenderer.bounds.size.x; }
					}

					// children of root node will mess up the positions if scaled the same as the root node,
					// save the current bounds and average all children's bounds 
					// to enlarge the bounds while maintaining relative position of the children
					if (child.childCount > 0)
					{
						float childScale = HandleChildren(child);
						if (childScale > xScale){ xScale = childScale; }
					}
				}
			}

			// Adds padding on both sides, so a widest item of 3.0 with padding 0.25 gives 3.5.
			return xScale + (2f * horizontalPadding);
		}

		// recursive function that handles the children of a parent object for the xScale property ONLY
		private float HandleChildren(Transform parent)
		{
			float childWidth = 0f;

			// use GetComponentsInChildren iteratively becasue it returns all children recursivly
			Transform[] children = parent.GetComponentsInChildren<Transform>();
			int limit = children.Length;
			for (int i = 1; i < limit; i++)
			{
				Renderer childRenderer = GetValidRenderer(children[i]);
				if (childRenderer != null)
				{
					// Widths of all nested renderers are added with a padding each, treating them
					// as laid out side by side.
					childWidth +=childRenderer.bounds.size.x + horizontalPadding;
				}
			}
			return childWidth;
		}

		// returns the first mesh or sprite renderer on an object, or any other renderer on it
		private Renderer GetValidRenderer(Transform obj)
		{
			Renderer renderer = obj.GetComponent<MeshRenderer>();

			if (renderer != null)
                return renderer;

			renderer = obj.GetComponent<SpriteRenderer>();

			if(renderer != null)
                return renderer;

			renderer = obj.GetComponent<Renderer>();

			return renderer;
		}

		/// <summary>
		/// Tries a direct child first, then searches each descendant in turn and returns the first
		/// match, or null if none is found.
		/// </summary>
		private Transform FindChildHelper(Transform Parent, string name)
		{
			Transform child = Parent.Find(name);

			// didn't find it directly
			if (child == null)
			{
				// make recursive for chilren of children
				Transform[] children = Parent.GetComponentsInChildren<Transform>();
				int limit = children.Length;
				for (int i = 1; i < limit; i ++)
				{
					child = FindChildHelper(children[i], name);
					if (child != null)
					{
						return child;
					}
				}
			}

			//this sucka didn't have children, and is still null OR 
			//this object was the last in recursion and STILL didn't find a child object to return
			return child;
		}

	}

}
