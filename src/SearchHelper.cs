/*
 * Finds a component of type T by falling back through several scene lookups. It logs through
 * DeLogger and returns null when all of them fail.
 */
using UnityEngine;
using DL;

public static class SearchHelper {
	public static T SafeSearchComponent<T>(string keyword, GameObject self) where T:Component {
		// Searches this object and its children first; only then the object tagged keyword, the
		// object named keyword, and finally any active object of type T.
		var component = self.GetComponentInChildren<T>();

		if (component == null) {
			var parent = GameObject.FindGameObjectWithTag(keyword);
			if (parent != null) {
				component = parent.GetComponent<T>();
			}

			if( component== null) {
				parent = GameObject.Find(keyword);
				if (parent != null) {
					component = parent.GetComponent<T>();
				}
				
				if (component == null) {
					component = GameObject.FindObjectOfType <T> ();
				
					if( component== null) {
						DeLogger.Debug("Corrupted Scene - missing  "+keyword,"SearchHelper");
					}
				}
			}
		}
		return component;
	}

	/// <summary>
	/// The same chain without the children step, starting at the tag lookup.
	/// </summary>
	public static T SafeSearchComponent<T>(string keyword) where T:Component {
		T component=null;

		var parent = GameObject.FindGameObjectWithTag (keyword);
		if (parent != null) {
			component = parent.GetComponent<T>();
		}

		if (component == null) {
			parent = GameObject.Find (keyword);
			
			if (parent != null) {
				component = parent.GetComponent<T> ();
			}
			
			if (component == null) {
				component = GameObject.FindObjectOfType <T> ();
				
				if( component== null) {
					parent = GameObject.Find(keyword);
					if (parent != null) {
						component = parent.GetComponent<T>();
					}
		
					if( component== null) {
						DeLogger.Debug("Corrupted Scene - missing  "+keyword,"SearchHelper");
					}
				}
			}
		}        
		return component;
	}
}
