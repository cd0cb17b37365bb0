/*
 * Wraps GameObject.Instantiate so every clone takes the prefab's exact name instead of Unity's
 * "(Clone)" suffix. Overloads take a position as Vector3, as IntVector3 converted through
 * ToVector3, or as a Transform's position and rotation. The SpawnAsChild variants then attach the
 * clone to a parent, and the overloads taking a GameObject parent forward to those taking its
 * Transform.
 */
using DL;
using UnityEngine;
using Norlanor.Math;

public static class PrefabHelper
{
	public static GameObject Spawn(GameObject prefab)
	{
		// With no position given, the clone keeps the prefab's own stored position and rotation.
		var createdObj = GameObject.Instantiate(prefab);
		createdObj.name = prefab.name;
		return createdObj;
	}
	public static GameObject Spawn(GameObject prefab, Transform trans)
	{
		// Only the pose of trans is copied; the clone is not attached to it.
		return Spawn(prefab, trans.position, trans.rotation);
	}
	public static GameObject Spawn(GameObject prefab, Vector3 pos)
	{
		// Rotation is reset to identity when only a position is supplied.
		var createdObj = GameObject.Instantiate(prefab, pos, Quaternion.identity);
		createdObj.name = prefab.name;
		return createdObj;
	}
	public static GameObject Spawn (GameObject prefab, IntVector3 pos)
	{
		var createdObj = GameObject.Instantiate (prefab, pos.ToVector3 (), Quaternion.identity);
		createdObj.name = prefab.name;
		return createdObj;
	}
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		var createdObj = GameObject.Instantiate(prefab, pos, rot);
		createdObj.name = prefab.name;
		return createdObj;
	}
	public static GameObject Spawn (GameObject prefab, IntVector3 pos, Quaternion rot)
	{
		var createdObj = GameObject.Instantiate (prefab, pos.ToVector3 (), rot);
		createdObj.name = prefab.name;
		return createdObj;
	}



	public static GameObject SpawnAsChild(GameObject prefab, Transform parent)
	{
		var createdObj = GameObject.Instantiate(prefab);
		createdObj.name = prefab.name;
		// Setting Transform.parent after instantiation keeps the world pose, so the parent's
		// transform does not shift the clone.
		createdObj.transform.parent = parent;
		return createdObj;
	}

	public static GameObject SpawnAsChild(GameObject prefab, Transform trans, Transform parent)
	{
		// trans supplies only the world position and rotation; the clone is parented to the
		// separate parent argument.
		return SpawnAsChild(prefab, trans.position, trans.rotation, parent);
	}


	public static GameObject SpawnAsChild(GameObject prefab, Vector3 pos, Transform parent)
	{
		// pos is treated as a world position, since parenting happens afterwards and keeps the
		// world pose.
		var createdObj = GameObject.Instantiate(prefab, pos, Quaternion.identity);
		createdObj.name = prefab.name;
		createdObj.transform.parent = parent;
		return createdObj;
	}

	public static GameObject SpawnAsChild (GameObject prefab, IntVector3 pos, Transform parent)
	{
		var createdObj = GameObject.Instantiate (prefab, pos.ToVector3 (), Quaternion.identity);
		createdObj.name = prefab.name;
		createdObj.transform.parent = parent;
		return createdObj;
	}
		



	public static GameObject SpawnAsChild(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent)
	{
		var createdObj = GameObject.Instantiate(prefab, pos, rot);
		createdObj.name = prefab.name;
		createdObj.transform.parent = parent;
		return createdObj;
	}

	public static GameObject SpawnAsChild (GameObject prefab, IntVector3 pos, Quaternion rot, Transform parent)
	{
		var createdObj = GameObject.Instantiate (prefab, pos.ToVector3 (), rot);
		createdObj.name = prefab.name;
		createdObj.transform.parent = parent;
		return createdObj;
	}



	/// <summary>
	/// Forwards to the Transform-parent overload, so the rules for name and pose are the same as in
	/// those overloads.
	/// </summary>
	public static GameObject SpawnAsChild (GameObject prefab, GameObject parent)
	{
		return SpawnAsChild (prefab, parent.transform);
	}

	public static GameObject SpawnAsChild (GameObject prefab, Transform trans, GameObject parent)
	{
		return SpawnAsChild (prefab, trans.position, trans.rotation, parent.transform);
	}

	public static GameObject SpawnAsChild (GameObject prefab, Vector3 pos, GameObject parent)
	{
		return SpawnAsChild (prefab, pos, parent.transform);
	}

	public static GameObject SpawnAsChild (GameObject prefab, IntVector3 pos, GameObject parent)
	{
		return SpawnAsChild (prefab, pos, parent.transform);
	}

	public static GameObject SpawnAsChild (GameObject prefab, Vector3 pos, Quaternion rot, GameObject parent)
	{
		return SpawnAsChild (prefab, pos, rot, parent.transform);
	}

	public static GameObject SpawnAsChild (GameObject prefab, IntVector3 pos, Quaternion rot, GameObject parent)
	{
		return SpawnAsChild (prefab, pos, rot, parent.transform);
	}



}
