/*
 * Keeps a key-to-object store in a static dictionary that lasts across scenes. Instance creates
 * one persistent PersistantData object on demand. Awake keeps the first instance and destroys the
 * game object of any later duplicate.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistantData : MonoBehaviour 
{
	private static System.Collections.Generic.Dictionary<string, object> Data = new System.Collections.Generic.Dictionary<string, object>();
	
	private static PersistantData instance;

	public static PersistantData Instance 
	{
		get 
		{
			if (instance == null) 
			{
				GameObject data = new GameObject("PersistantData");
				data.AddComponent<PersistantData>();
				instance = data.GetComponent<PersistantData>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
	    }
	    else 
		{
			if (this != instance)
				Destroy(this.gameObject);
			}
	}

	public object this[string key]
	{
	    get
	    {
			// Throws KeyNotFoundException for a missing key, whereas Get<T> returns default(T).
			return Data[key];
	    }
	    set
	    {
			Data[key] = value;
	    }
	}
	
	public static bool ContainsKey(string key)
	{
		return Data.ContainsKey(key);
	}

	public static T Get<T>(string key) 
	{
		if (Data.ContainsKey(key))
		{
			// The cast throws if the stored value is not a T.
			return (T)Data[key];
		}
		else 
		{
		    return default(T);
		}
	}
}
