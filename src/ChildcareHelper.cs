/*
 * Static helpers for walking Unity transform hierarchies. They collect direct children or whole
 * subtrees, search by reference, name or tag, and change the layer, active state or existence of
 * children. Two traversal styles are used: foreach over a Transform visits only direct children,
 * inactive ones included, while GetComponentsInChildren walks the whole subtree and also returns
 * the starting object. The recursive FindChild overloads chain through ReturnFirstLevelOfChildren
 * to reach every depth. Several collectors log through DeLogger when they find nothing, but they
 * still return an empty array.
 */
using DL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public static class ChildcareHelper
{
	/// <summary>
	/// Modification is applied to each direct child's Transform by ModifyFirstLevelOfChildren, and
	/// Filter decides in ReturnFirstLevelOfChildrenWithCondition whether a direct child is kept.
	/// </summary>
	public delegate void Modification(Transform transform);
	public delegate bool Filter(GameObject child);

	public static List<T> ReturnComponentsOfFirstLevelChildren<T>(GameObject parent) where T : Component
	{
		return ReturnComponentsOfFirstLevelChildren<T>(parent.transform);
	}


	/// <summary>
	/// Builds the path from the root down, joined by underscores: called on "Hand" under "Player"
	/// under root "World", it returns "World_Player_Hand". A root alone returns just its name.
	/// </summary>
	public static string GetFamilyTree(Transform trans)
	{
		if (trans.parent == null)
		{
			return trans.name;
		}
		else
		{
			return GetFamilyTree(trans.parent) + "_" + trans.name;
		}
	}

	/// <summary>
	/// Climbs parents recursively until one has no parent, so an object that has no parent returns
	/// itself.
	/// </summary>
	public static Transform GetTopLevelTransform(Transform objTransform)
	{
		if (objTransform.parent == null)
		{
			return objTransform;
		}
		else
		{
			return GetTopLevelTransform(objTransform.parent);
		}

	}

	/// <summary>
	/// Only direct children are checked, and only the first T on each one; children without a T are
	/// skipped, so the list can be shorter than the child count or empty.
	/// </summary>
	public static List<T> ReturnComponentsOfFirstLevelChildren<T>(Transform parentTransform) where T : Component
	{
		List<T> toReturn = new List<T>();

		foreach (Transform child in parentTransform)
		{
			T childComponent = child.GetComponent<T>();
			if (childComponent != null)
			{
				toReturn.Add(childComponent);
			}
		}

		return toReturn;
	}

	public static GameObject[] ReturnAllActiveChildrenAndParent(GameObject parent)
	{
		// includeInactive is not passed, so inactive objects are left out, while the parent's own
		// Transform is part of the result, so the parent is included.
		Transform[] children = parent.GetComponentsInChildren<Transform>();
		List<GameObject> toReturn = new List<GameObject>();

		foreach (Transform child in children)
		{
			toReturn.Add(child.gameObject);
		}

		if (toReturn.Count < 1)
		{
			DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllActiveChildren");
		}

		return toReturn.ToArray();
	}

	// Don't get surprised GetComponentInChildren also returns the parent components.
	// Same is true for the components below.
	public static GameObject[] ReturnAllActiveChildren(GameObject parent)
	{
		Transform[] children = parent.GetComponentsInChildren<Transform>();
		List<GameObject> toReturn = new List<GameObject>();

		foreach (Transform child in children)
		{
			// Compared by reference to drop the parent, which GetComponentsInChildren returns
			// along with its descendants.
			if (child.gameObject != parent)
			{
				toReturn.Add(child.gameObject);
			}
		}

		if (toReturn.Count < 1)
		{
			DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllActiveChildren");
		}

		return toReturn.ToArray();
	}

	public static bool IsChildOf(GameObject parent, GameObject desiredChild)
	{
		if (parent != null && desiredChild != null)
		{
			Transform[] children = parent.GetComponentsInChildren<Transform>();
			foreach (Transform child in children)
			{
				// Matching is by name, not reference: any object in the subtree, the parent
				// included, whose name equals desiredChild's name yields true. A null for either
				// argument gives false.
				if (child.gameObject.name == desiredChild.name)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static GameObject FindChild(GameObject parent, string childName)
	{
		return FindChild(ReturnFirstLevelOfChildren(parent), childName);
	}

	public static GameObject FindChild(GameObject parent, GameObject child)
	{
		return FindChild(ReturnFirstLevelOfChildren(parent), child);
	}



	/// <summary>
	/// Checks every object of the given list first, then recurses into each one in order through
	/// FindChild(GameObject, GameObject), so all depths are reached. Returns null when no object
	/// below is the same reference.
	/// </summary>
	public static GameObject FindChild(List<GameObject> childrens, GameObject childParam)
	{
		//find in first level.
		for (int j = 0, end = childrens.Count; j < end; j++)
		{
			var child = childrens[j];
			if (child == childParam)
			{
				return child;
			}
		}
		//go one level deeper and find.

		for (int i = 0, end = childrens.Count; i < end; i++)
		{
			var child = childrens[i];
			GameObject res = FindChild(child, childParam);
			if (res != null)
			{
				return res;
			}
		}

		return null;
	}

	/// <summary>
	/// Same walk by exact name. A match among the given objects wins first; otherwise each child's
	/// subtree is searched completely before the next child's, so a deep match under an earlier
	/// child beats a shallower one under a later child.
	/// </summary>
	public static GameObject FindChild(List<GameObject> childrens, string childName)
	{
		//find in first level.
		for (int j = 0, end = childrens.Count; j < end; j++)
		{
			var child = childrens[j];
			if (child.name == childName)
			{
				return child;
			}
		}
		//go one level deeper and find.

		for (int i = 0, end = childrens.Count; i < end; i++)
		{
			var child = childrens[i];
			GameObject res = FindChild(child, childName);
			if (res != null)
			{
				return res;
			}
		}

		return null;
	}

	public static GameObject[] ReturnAllChildrenWithAnimators(GameObject parent)
	{
		// Passing true includes inactive objects, and the parent itself is included when it has an
		// Animator.
		Animator[] children = parent.GetComponentsInChildren<Animator>(true);
		List<GameObject> toReturn = new List<GameObject>();

		foreach (Animator child in children)
		{
			toReturn.Add(child.gameObject);
		}

		if (toReturn.Count < 1)
		{
			DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllChildrenWithAnimators");
		}

		return toReturn.ToArray();
	}

	public static GameObject[] ReturnAllChildrenWithRenderers(GameObject parent)
	{
		// Same pattern for Renderer components, inactive objects included.
		Renderer[] children = parent.GetComponentsInChildren<Renderer>(true);
		List<GameObject> toReturn = new List<GameObject>();

		foreach (Renderer child in children)
		{
			toReturn.Add(child.gameObject);
		}

		if (toReturn.Count < 1)
		{
			DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllChildrenWithAnimators");
		}

		return toReturn.ToArray();
	}

	public static GameObject[] ReturnAllChildrenWithTransforms(GameObject parent)
	{
		// Every object has a Transform, so this returns the parent and all of its descendants,
		// active or not.
		Transform[] children = parent.GetComponentsInChildren<Transform>(true);
		List<GameObject> toReturn = new List<GameObject>();

		foreach (Transform child in children)
		{
			toReturn.Add(child.gameObject);
		}

		if (toReturn.Count < 1)
		{
			DeLogger.Log("Trying to return bad child array", "ChildcareHelper : ReturnAllChildrenWithTransforms");
		}

		return toReturn.ToArray();
	}



	public static List<GameObject> ReturnFirstLevelOfChildren(GameObject parent)
	{
		List<GameObject> toReturn = new List<GameObject>();
		// foreach over a Transform yields direct children only, including inactive ones.
		foreach (Transform transform in parent.transform)
		{
			toReturn.Add(transform.gameObject);
		}
		return toReturn;
	}


	public static List<GameObject> ReturnFirstLevelOfChildrenWithCondition(GameObject parent, Filter filter)
	{
		List<GameObject> toReturn = new List<GameObject>();
		foreach (Transform transform in parent.transform)
		{
			var inspectedGo = transform.gameObject;
			// The filter runs once per direct child in sibling order, and only the children it
			// accepts are kept.
			var validated = filter(inspectedGo);
			if (validated)
			{
				toReturn.Add(transform.gameObject);
			}
		}
		return toReturn;
	}



	public static List<GameObject> ReturnFirstLevelOfChildren(Transform parentTransform)
	{
		List<GameObject> toReturn = new List<GameObject>();
		foreach (Transform transform in parentTransform)
		{
			toReturn.Add(transform.gameObject);
		}
		return toReturn;
	}

	public static int FirstLevelOfChildrenCount(Transform parentTransform)
	{
		int toReturn = 0;
		foreach (Transform transform in parentTransform)
		{
			toReturn++;
		}
		return toReturn;
	}

	public static void ModifyFirstLevelOfChildren(GameObject parent, Modification mod)
	{
		foreach (Transform transform in parent.transform)
		{
			mod(transform);
		}
	}

	public static void CascadeChangeLayer(GameObject parent, int layer)
	{
		// The loop sets the parent again, since GetComponentsInChildren includes it, and with true
		// it also reaches inactive descendants.
		parent.layer = layer;
		var children = parent.GetComponentsInChildren<Transform>(true);
		foreach (var transform in children)
		{
			transform.gameObject.layer = layer;
		}
	}


	/// <summary>
	/// Completly enables or disables all first level chrildren even the inactive ones.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="sleep">If set to <c>true</c> sleep.</param>
	public static void SleepFirstLevelOfChildren(GameObject parent, bool sleep = true)
	{

		foreach (Transform transform in parent.transform)
		{
			// Only children not yet in the target state are touched: sleep true deactivates active
			// children, and false activates inactive ones.
			if (transform.gameObject.activeSelf == sleep)
			{
				transform.gameObject.SetActive(!sleep);
			}
		}


	}

	/// <summary>
	/// Coroutine form that must be run through StartCoroutine. It yields one frame after each
	/// direct child whether or not that child changed, so five children take five frames.
	/// </summary>
	public static IEnumerator AsyncSleepFirstLevelOfChildren(GameObject parent, bool sleep = true)
	{
		List<GameObject> children = new List<GameObject>();

		foreach (Transform child in parent.transform)
		{
			if (child.gameObject.activeSelf == sleep)
			{
				child.gameObject.SetActive(!sleep);
			}

			yield return null;
		}

	}



	public static GameObject ReturnFirstTaggedChildren(GameObject parent, string tag)
	{
		// Depth first: each child is tested, then its whole subtree, before the next sibling. The
		// parent's own tag is never tested.
		foreach (Transform child in parent.transform)
		{
			if (child.tag == tag)
			{
				return child.gameObject;
			}
			var controlledChild = ReturnFirstTaggedChildren(child.gameObject, tag);
			if (controlledChild != null)
			{
				return controlledChild;
			}
		}

		return null;
	}

	public static List<GameObject> ReturnFirstLevelOfTaggedChildren(GameObject parent, string tag)
	{
		List<GameObject> toReturn = new List<GameObject>();

		foreach (Transform child in parent.transform)
		{
			// Direct children only; when none match, an empty list is returned.
			if (child.tag == tag)
			{
				toReturn.Add(child.gameObject);
			}
		}

		if (toReturn == null)
		{
			DeLogger.Log("Trying to return bad child", "ChildcareHelper : ReturnFirstLevelOfChildren");
		}

		return toReturn;
	}

	public static GameObject ReturnFirstChild(GameObject parent)
	{
		GameObject toReturn = null;
		//it is meant to return the first child at the first itereation. etc has to return at first iteration.
		foreach (Transform child in parent.transform)
		{
			toReturn = child.gameObject;
			break;
		}
		// Stays null, and is logged, only when the parent has no children.
		if (toReturn == null)
		{
			DeLogger.Log("Trying to return bad child", "ChildcareHelper : ReturnFirstChild");
		}
		return toReturn;
	}

	public static GameObject ReturnLastChild(GameObject parent)
	{
		GameObject toReturn = null;
		// Walks all direct children and keeps the last one visited; returns null with a log when
		// there are none.
		foreach (Transform child in parent.transform)
		{
			toReturn = child.gameObject;
		}
		if (toReturn == null)
		{
			DeLogger.Log("Trying to return bad child", "ChildcareHelper : ReturnLastChild");
		}
		return toReturn;
	}

	public static int ReturnNumberOfImmediateChildren(GameObject parent)
	{
		int childrenCounter = 0;
		foreach (Transform child in parent.transform)
		{
			childrenCounter++;
		}
		return childrenCounter;
	}

	public static void DestroyChildren(GameObject parent, string exception = "favorite", bool immediate = false)
	{
		var childrenToDestroy = new List<GameObject>();

		// Children are gathered before any are destroyed so the hierarchy is not changed while it
		// is being enumerated. Children named exactly as exception, "favorite" by default, are
		// kept.
		foreach (Transform child in parent.transform)
		{
			if (child.name != exception)
			{
				childrenToDestroy.Add(child.gameObject);
			}
		}
		childrenToDestroy.ForEach((obj) =>
		{
			// immediate uses DestroyImmediate, which removes the object at once; otherwise Destroy
			// leaves removal to Unity after the current frame's update.
			if (immediate)
			{
				GameObject.DestroyImmediate(obj);
			}
			else
			{
				GameObject.Destroy(obj);
			}
		});
	}

	public static bool IsChilderen(GameObject gameObject, GameObject target)
	{
		// True only when target is the same object somewhere below gameObject; gameObject itself
		// never counts because the search starts at its children.
		return FindChild(gameObject, target) != null;
	}

}
