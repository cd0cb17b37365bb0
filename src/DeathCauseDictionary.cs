/*
 * Keeps the single persistent table of death-message pools, each keyed by a tag name. A message is
 * found by key, or from a hit transform by walking up its parents to the nearest Obstacle and
 * using that Obstacle's DictionaryOverrideKey. The first entry with a matching key supplies a
 * random message; no match gives an empty string. The editor methods add an entry from either
 * NewPrefab or NewOverrideKey, first removing entries with the same name so the key is not
 * repeated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DeathCauseDictionary : MonoBehaviour {
    [HideInInspector]
	[SerializeField]
	public List<PrefabParent> deathCauseParentList = new List<PrefabParent>();

    private static DeathCauseDictionary instance;

    public GameObject NewPrefab;
    public string NewOverrideKey;

    public PrefabParent SelectedPrefab;

    public static DeathCauseDictionary Instance {
        get;
        private set;
    }

    private void Awake() {
        // singleton
        if(Instance != null && Instance != this) {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        DontDestroyOnLoad(this);
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Checks this transform, then each parent in turn; reaching past the root returns null.
    /// </summary>
    private Obstacle SearchForObstacle(Transform hitTransform) {
        if(hitTransform == null) {
            return null;
        }

        var theComponent = hitTransform.GetComponent<Obstacle>();
        if(theComponent != null) {
            return theComponent;
        }

        return SearchForObstacle(hitTransform.parent);
    }

    public string GetDeathMessage(string deathkey) {
        for(int i = 0; i < deathCauseParentList.Count; i++) {
            if(deathCauseParentList[i].tagName == deathkey) {
                List<string> thePool = deathCauseParentList[i].messages;
                // The upper bound of the integer Random.Range is exclusive, so the index runs from
                // 0 to Count-1. The entry must hold at least one message for this lookup to
                // succeed.
                int theModIndex = UnityEngine.Random.Range(0, thePool.Count);
                return thePool[theModIndex];
            }
        }

        return string.Empty;
    }
    
	public string GetDeathMessage(Transform hitTransform) {
        // Only the hit transform itself is checked for DefaultLamper, and that case returns a
        // fixed message without any lookup.
        if(hitTransform.GetComponent<DefaultLamper>() != null) {
            return "You starved!!";
        }

        Obstacle theComponent = SearchForObstacle(hitTransform);

        if(theComponent == null) {
            Debug.LogWarning("No Obstacle script was found on " + hitTransform.name + " !");
            return string.Empty;
        }

		string hitString  = theComponent.DictionaryOverrideKey;
        
        for(int i = 0; i < deathCauseParentList.Count; i++) {
            if(deathCauseParentList[i].tagName == hitString) {
                List<string> thePool = deathCauseParentList[i].messages;
                int theModIndex = UnityEngine.Random.Range(0, thePool.Count);
                return thePool[theModIndex];
            }
        }

        return string.Empty;
    }

    public void RemoveSelectedItem(string name)
    {
        if (deathCauseParentList.Count > 0)
        {
            for (int i = 0; i < deathCauseParentList.Count; i++)
            {
                // RemoveAt(i--) steps back so the element shifted into slot i is tested as well;
                // every entry with the name is removed.
                if (deathCauseParentList[i].tagName == name)
                {
                    // After a removal the next entry shifts into this index, so it is checked again.
                    deathCauseParentList.RemoveAt(i--);
                }
            }
        }
    }

    #region Editor_only
    void SearchForKillScript() {
        // A temporary instance is created to read the first Obstacle found in its children and is
        // destroyed afterwards.
        var prefabCopy = Instantiate(NewPrefab);

        //find it
        var child = prefabCopy.GetComponentInChildren<Obstacle>();

        if (child == null)
        {
            Debug.LogWarning("There are no Kill scripts on this prefab!");
        }
        else
        {
            string overrideKey = child.DictionaryOverrideKey;

            // With an empty key the method returns early, before NewPrefab is cleared.
            if (overrideKey == string.Empty)
            {
                Debug.LogWarning("An override key on this prefab is null. Please use the Google2U tool to add a tag to all of this prefabs children");
                DestroyImmediate(prefabCopy);
                return;
            }

            PrefabParent newPP = new PrefabParent(overrideKey, new List<string>());

            RemoveSelectedItem(overrideKey);
            deathCauseParentList.Add(newPP);
        }

        DestroyImmediate(prefabCopy);
        NewPrefab = null;
    }

    public void addItem() {
        // Exactly one of the prefab and override key fields must be filled.
        if(NewPrefab == null && NewOverrideKey == string.Empty)
        {
            Debug.LogWarning("Please drag a prefab object into the 'New Prefab' field, or fill out an Override Key entry");
            return;
        }

        if(NewPrefab != null && NewOverrideKey != string.Empty)
        {
            Debug.LogWarning("You have a prefab entry and an Override Key entered! Please choose one or the other");
            return;
        }

        if(NewPrefab != null)
        {
            //add the item as new
            ReplaceTargetInList();
        }
        else
        {
            ReplaceOverrideInList();
        }
    }

    private void ReplaceTargetInList()
    {
        // Removes entries named after the prefab, then SearchForKillScript also removes entries
        // under the prefab's override key before adding the new one.
        RemoveSelectedItem(NewPrefab.name);
        SearchForKillScript();
    }

    private void ReplaceOverrideInList()
    {
        RemoveSelectedItem(NewOverrideKey);
        AddOverrideKey();
    }

    private void AddOverrideKey()
    {
        PrefabParent newPP = new PrefabParent(NewOverrideKey, new List<string>());
        deathCauseParentList.Add(newPP);
    }

    #endregion

    public void clearItems() {
        deathCauseParentList.Clear();
        SelectedPrefab = null;
    }

	[Serializable]
	public class PrefabParent {
		public string tagName;
		public List<string> messages = new List<string>();
		
		/// <summary>
		/// The given list itself becomes messages, replacing the default list.
		/// </summary>
		public PrefabParent(string name, List<string> children) {
			tagName = name;
			messages = children;
		}
	}
}
