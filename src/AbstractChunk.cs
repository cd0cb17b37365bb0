/*
 * Base component for a level segment joined to its neighbours through an entry and an exit point.
 * Subclasses supply the entry and exit objects, difficulty set, weight and placement. This class
 * caches their transforms and can move the whole chunk so that either connector lands on a given
 * world point. Initialize and Terminate only forward to the subclass hooks OnInit and OnTerminate.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public abstract class AbstractChunk : MonoBehaviour {
	
	public enum ChunkType
	{
        Forest,
        Tech,
        Lava,
        Haunted,
		Generic
	}

    public GameObject[] BanList;

	private HashSet<AbstractChunk> banSet;
	/// <summary>
	/// Built on first read and never rebuilt, so later edits to BanList are not seen; a BanList
	/// object without an AbstractChunk component contributes a null entry.
	/// </summary>
	public HashSet<AbstractChunk> BanSet
	{
		get
		{
			if (banSet == null)
			{
				banSet = new HashSet<AbstractChunk>();
				for (int i = 0, max = BanList.Length; i < max; ++i)
				{
					banSet.Add(BanList[i].GetComponent<AbstractChunk>());
				}
			}
			return banSet;
		}
	}
    public Color FogColor;
    /// <summary>
    /// The sentinel is only a starting value: both position getters replace it with the live
    /// transform position before returning.
    /// </summary>
    private static readonly Vector3 DefaultPosition = new Vector3(float.MinValue, float.MinValue, float.MinValue);
    private Vector3 entryPosition = DefaultPosition;
    public Vector3 EntryPosition
    {
        get
        {
            if (entryPosition != EntryTransform.position)
            {
                entryPosition = EntryTransform.position;
            }
            return entryPosition;
        }
        set
        {
            // Shifts the whole chunk rather than the entry object: with the entry at (2,0,5) and
            // value (10,0,5), delta is (8,0,0) and the exit moves by the same 8 units.
            Vector3 delta = value - EntryPosition;
            transform.position += delta;
            entryPosition = value;
        }
    }
    private Vector3 exitPosition = DefaultPosition;
    public Vector3 ExitPosition
    {
        get
        {
            if (exitPosition != ExitTransform.position)
            {
                exitPosition = ExitTransform.position;
            }
            return exitPosition;
        }
        set
        {
            // Same as the entry setter but anchored on the exit, so the entry point moves along by
            // the same delta.
            Vector3 delta = value - ExitPosition;
            transform.position += delta;
            exitPosition = value;
        }
    }

    public ChunkType Type;

	private Transform entryTransform;
	public Transform EntryTransform
	{
		get
		{
			// Entry must already be assigned on first read; the transform is cached after that and
			// later Entry changes are not picked up.
			if (entryTransform == null)
			{
				entryTransform = Entry.transform;
			}
			return entryTransform;
		}
	}

    private Transform exitTransform;
    public Transform ExitTransform
    {
        get
        {
            if (exitTransform == null)
            {
                exitTransform = Exit.transform;
            }
            return exitTransform;
        }
    }

    public abstract HashSet<int> Difficulties { get; }
    public abstract int weight { get; }
    public abstract int CurrentDifficulty { get; }
    public abstract GameObject Entry { get; }

    public abstract Vector3 ChunkPosition { get; set; }
    public abstract Vector3 ChunkEulerAngle { get; set; }
    public abstract GameObject Exit { get; }

    public void Initialize(int difficulty = 0)
	{
		OnInit(difficulty);
	}

	public void Terminate()
	{
		OnTerminate();
	}
	
	protected abstract void OnInit(int difficulty);
	
	protected abstract void OnTerminate();
	
}
