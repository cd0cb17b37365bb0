using UnityEngine;
using DL;

/// <summary>
/// Finds a component by trying progressively broader searches and logs a scene error when every
/// search fails.
/// </summary>
public static class SearchHelper {
	public static T SafeSearchComponent<T>(string keyword, GameObject self) where T:Component {
		var critter = self.GetComponentInChildren<T>();

		if (critter == null) {
			// Tag lookup happens only when the caller's own hierarchy lacks the component.
			var parent = GameObject.FindGameObjectWithTag(keyword);
			if (parent != null) {
				critter = parent.GetComponent<T>();
			}

			if( critter== null) {
				parent = GameObject.Find(keyword);
				if (parent != null) {
					critter = parent.GetComponent<T>();
				}
				
				if (critter == null) {
					// Last resort: any active instance in the scene, regardless of tag or name.
					critter = GameObject.FindObjectOfType <T> ();
				
					if( critter== null) {
						DeLogger.Debug("Corrupted Scene - missing  "+keyword,"SearchHelper");
					}
				}
			}
		}
		return critter;
	}

	public static T SafeSearchComponent<T>(string keyword) where T:Component {
		T critter=null;

		// Each lookup result is null-checked before use, so a missing tag or name falls through to
		// the next search.
		var parent = GameObject.FindGameObjectWithTag (keyword);
		if (parent != null) {
			critter = parent.GetComponent<T>();
		}

		if (critter == null) {
			parent = GameObject.Find (keyword);
			
			if (parent != null) {
				critter = parent.GetComponent<T> ();
			}
			
			if (critter == null) {
				// Scene-wide search for any active instance when tag and name both fail.
				critter = GameObject.FindObjectOfType <T> ();
				
				if( critter== null) {
					parent = GameObject.Find(keyword);
					if (parent != null) {
						critter = parent.GetComponent<T>();
					}
		
					if( critter== null) {
						DeLogger.Debug("Corrupted Scene - missing  "+keyword,"SearchHelper");
					}
				}
			}
		}        
		return critter;
	}
}
