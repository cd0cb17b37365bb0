/*
 * Keeps one persistent instance that maps prefab names to the prefabs in the Prefabs array, for
 * lookup through the indexer or ContainsKey. Awake builds the map, skipping null entries, and on
 * duplicate names the first entry wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPrefabDictionary : MonoBehaviour 
{
	static UIPrefabDictionary instance;
	public static UIPrefabDictionary Instance
	{
		get{return instance;}
	}

	public GameObject[] Prefabs;
	public Dictionary<string,GameObject> UIDictionary;
	
	public GameObject this[string name]
	{
		get
		{
			// An unknown name returns null instead of throwing.
			if(UIDictionary.ContainsKey(name))
			{
				return UIDictionary[name];
			}
			else
				return null;
		}
	}
	
	void Awake()
	{
		// A second instance destroys its own GameObject so the first stays the lookup target.
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
		} 
		
		if(instance == null)
		{
			instance = this;
		}
		
		DontDestroyOnLoad(this);
		DontDestroyOnLoad(gameObject);
		UIDictionary = new Dictionary<string, GameObject>();
		
		for(int i = 0, max = Prefabs.Length; i < max; i++)
		{
			if(Prefabs[i] != null && !UIDictionary.ContainsKey(Prefabs[i].name))
			{
				UIDictionary[Prefabs[i].name] = Prefabs[i];
			}
		}
	}
	
	public bool ContainsKey(string key)
	{
		return UIDictionary.ContainsKey(key);
	}
	
	void Start () 
	{
	}
}
