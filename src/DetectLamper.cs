/*
 * Picks a character model at startup and wires it into this object. Awake indexes the inspector
 * list by name and reads the stored character name, falling back to DefaultLamperName. It
 * instantiates that body as a child, swaps the animator's controller and avatar, moves the effects
 * holder to the body's center and hands its clips to LamperSounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetectLamper : MonoBehaviour
{
    public string DefaultLamperName;

    [System.Serializable]
    public struct LamperComponents
    {
        public string name;
        public RuntimeAnimatorController controller;
        public Avatar avatar;
        public GameObject body;
        public Vector3 offset;
        public AudioClip[] PositiveSounds;
        public AudioClip[] NegativeSounds;
    }
    Animator anim;
    public Animator Anim
    {
        get
        {
            if (anim == null)
            {
                anim = GetComponent<Animator>();
            }
            return anim;
        }
    }

    public List<LamperComponents> lampers;
    Dictionary<string, LamperComponents> lamperDict;

    void Awake () {
        lamperDict = new Dictionary<string, LamperComponents>();
        // Entries that share a name overwrite earlier ones, so the last one in the list wins.
        foreach (var lc in lampers)
        {
            lamperDict[lc.name] = lc;
        }


        string characterName = string.Empty;
        if (PersistantData.ContainsKey("CharacterName"))
        {
            characterName = PersistantData.Get<string>("CharacterName");
        }
        if (characterName == string.Empty || characterName == null)
        {
            characterName = DefaultLamperName;
        }

        // Throws KeyNotFoundException if no list entry has this name.
        LamperComponents lampObj = lamperDict[characterName];
        // The offset is used as a world position, and SetParent below keeps that world position by
        // default.
        GameObject instantiatedGO = Instantiate(lampObj.body, lampObj.offset, Quaternion.identity);
        instantiatedGO.transform.SetParent(this.transform);

        Anim.runtimeAnimatorController = lampObj.controller;
        Anim.avatar = lampObj.avatar;
        // Rebind makes the animator use the new controller and avatar.
        Anim.Rebind();

        CenterEffectsOnRoot(instantiatedGO.transform.FindChild("Root"));
        LamperSounds ls = GetComponent<LamperSounds>();
        ls.PositiveSounds = lampObj.PositiveSounds;
        ls.NegativeSounds = lampObj.NegativeSounds;
	}

    void CenterEffectsOnRoot(Transform root)
    {
        Transform tr = transform.FindChild("LamperEffects");
        Transform rootPos = root.FindChild("Center");
        if (rootPos == null)
        {
            rootPos = root;
        }
        // Copies Center's position relative to its own parent into the effects holder's position
        // relative to its parent.
        tr.localPosition = rootPos.localPosition;
    }
}
