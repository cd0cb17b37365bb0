/*
 * At start, walks every descendant depth-first, detaches each one and calls
 * NonUniformScaleFix.FixScale on it while it has no parent. It then restores every parent link.
 * Children are handled before their parents, so both the fix and the reattachment run
 * deepest-first.
 */
using System.Collections.Generic;
using UnityEngine;

public class  UniformScalerRecursive: MonoBehaviour
{
	void Start ()
	{
		var toScale = ChildcareHelper.ReturnFirstLevelOfChildren (gameObject);
		Reassemble (FixScale (toScale));
	}

	// Reassemble the transforms relationships between the parents and their children
	void Reassemble(List<ParentChild> combinations)
	{
		var count = combinations.Count;
		for (var i = 0; i < count; ++i)
		{
			var parentChild = combinations [i];
			parentChild.Child.parent = parentChild.Parent;
		}
	}

	// Recursively scales the entire scene
	List<ParentChild> FixScale (List<GameObject> objList)
	{
		var count = objList.Count;
		var children = new List<ParentChild> ();
		for (var i = 0; i < count; ++i)
		{
			var obj = objList [i];
			var newObjList = ChildcareHelper.ReturnFirstLevelOfChildren (obj);
			// Recursing before detaching obj means its children are fixed and recorded ahead of
			// it.
			children.AddRange (FixScale (newObjList));

			var objTransform = obj.transform;
			var parent = objTransform.parent;
			// Detaching first means FixScale sees the object without a parent transform.
			objTransform.parent = null;
			NonUniformScaleFix.FixScale (obj,true,true);
			children.Add (new ParentChild (parent, objTransform));
		}
		return children;
	}

	private struct ParentChild
	{
		public Transform Parent;
		public Transform Child;
		public ParentChild(Transform parent, Transform child)
		{
			Parent = parent;
			Child = child;
		}
	}
}
