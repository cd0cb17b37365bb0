/*
 * Manages one environment placed on a chunk. It reports which difficulties its obstacle sequences
 * cover and sums their weights. On Init it asks the sibling WrapperSequenceLogic to pick a
 * sequence and spawns its child Pointer colliders one per frame. Difficulties, Weight and the
 * wrapper reference are computed on first read and then cached. TerminateEnvironment hands the
 * chosen sequence's objects, the colliders' transforms, this object and the owning chunk back to
 * PoolDictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Environment : MonoBehaviour
{
	public const int MinDifficulty = 0;
	public const int MaxDifficulty = 10;
	public bool Enabled = true;
	public bool AlwaysValid;
	
	private HashSet<int> difficulties;
	public HashSet<int> Difficulties
	{
		get
		{
			// Built once, so later changes to a sequence's Enabled or Difficulty are not seen.
			// With AlwaysValid the set holds every value from 0 to 10, eleven entries. Otherwise
			// it holds the Difficulty of each enabled sequence, with duplicates merged.
			if(difficulties == null)
			{
				difficulties = new HashSet<int>();
				if(AlwaysValid)
				{
					for(int i = MinDifficulty; i <= MaxDifficulty; i++)
					{
						difficulties.Add(i);
					}
				}
				else
				{
					for (int i = 0; i < Wrapper.sequences.Count; i++) 
					{
						if (Wrapper.sequences [i].Enabled) 
						{
							difficulties.Add (Wrapper.sequences [i].Difficulty);
						}
					}
				}
			}
			return difficulties;
		}
	}

	public int CurrentDifficulty
	{
		get
		{
			return Wrapper.CurrentDifficulty;
		}
	}

	private WrapperSequenceLogic wrapper;
	private WrapperSequenceLogic Wrapper
	{
		get
		{
			if(wrapper == null)
			{
				wrapper = GetComponent<WrapperSequenceLogic>();
			}
			return wrapper;
		}
	}

	private Pointer[] Colliders;

	private int seqWeight = 0;
	public int Weight
	{
		get
		{
			// Zero means "not computed": the sum is taken on the first read, and a total of zero
			// becomes 1, so the cached value is never 0 afterwards. For example, weights 2, 3 and
			// 0 give 5, and all zeros give 1.
			if(seqWeight == 0)
			{
				List<ObstacleSequence> seqs = Wrapper.sequences;
				for(int i = 0; i < seqs.Count; i++)
				{
					seqWeight += seqs[i].Weight;
				}
				if(seqWeight == 0)
				{
					seqWeight = 1;
				}
			}
			return seqWeight;
		}
	}

	public void Init(int difficulty)
	{
		// Colliders must be filled here before TerminateEnvironment runs, because that method
		// iterates them.
		Colliders = GetComponentsInChildren<Pointer>();
		// Only an environment without AlwaysValid passes the difficulty to the wrapper's pick.
		if(!AlwaysValid)
		{
			Wrapper.GetRandomObstacleSequenceFromPool(difficulty);
		}
		else
		{
			Wrapper.GetRandomObstacleSequenceFromPool();
		}
		StartCoroutine(ActivateColliders());	
	}

	/// <summary>
	/// Pairs a pooled object's name with its transform, so both can be handed to ReturnToPool.
	/// </summary>
	public struct Couple
	{
		public string name;
		public Transform objectTransform;

		public Couple (string name, GameObject go)
		{
			this.name = name;
			this.objectTransform = go.transform;
		}
	}





	public void TerminateEnvironment(Chunk chunk)
	{
		// Nothing is returned when the wrapper has no current sequence. The non-null sequence
		// objects are collected with their names first. They are then returned in this order: the
		// sequence objects, each collider's transform, this environment, and last the chunk.
		if (Wrapper.currentSequence != null) {
			List<Couple> set = new List<Couple> ();
			for(int i = 0, max = Wrapper.currentSequence.Count; i < max; i++)
			{
				if(Wrapper.currentSequence[i] != null)
				{
					set.Add(new Couple(Wrapper.currentSequence [i].name, Wrapper.currentSequence [i]));
				}
			}
			string selfName = name;
			string chunkName = chunk.name;
			PoolDictionary pool = PoolDictionary.Instance;
			Transform selfTransform = transform;
			Transform chunkTransform = chunk.transform;
			for(int i = 0, max = set.Count; i < max; i++)
			{
				pool.ReturnToPool(set[i].objectTransform, set[i].name);
			}
			for(int i = 0; i < Colliders.Length; i++)
			{
				Colliders[i].ReturnTransform();
			}
			pool.ReturnToPool(selfTransform, selfName);
			pool.ReturnToPool(chunkTransform, chunkName);
		}
	}

	IEnumerator ReturningContents(Chunk chunk)
	{
		for(int i = 0, max = Wrapper.currentSequence.Count; i < max; i++)
		{
			Wrapper.currentSequence[i].BroadcastMessage("OnBackToPool", SendMessageOptions.DontRequireReceiver);
		}
		for(int i = 0, max = Wrapper.currentSequence.Count; i < max; i++)
		{
			PoolDictionary.Instance.ReturnToPool(Wrapper.currentSequence[i]);
			yield return null;
		}
		for(int i = 0; i < Colliders.Length; i++)
		{
			Colliders[i].Return();
			yield return null;
		}

		PoolDictionary.Instance.ReturnToPool(gameObject);
		PoolDictionary.Instance.ReturnToPool(chunk.gameObject);
	}

	private void PopulateEnvironment(List<GameObject> sequence)
	{
		if(sequence != null)
		{
			foreach(GameObject obstacle in sequence)
			{
				if(obstacle != null)
				{
					SpawnObstacle(obstacle.transform, Vector3.zero);
				}
			}
		}
	}

	private bool SpawnObstacle(Transform obstacleTransform, Vector3 RandomizationFactor)
	{
		if(obstacleTransform != null)
		{
			Vector3 localPosition = obstacleTransform.position;
			Quaternion localRotation = obstacleTransform.rotation;

			obstacleTransform.transform.parent = this.transform;
			obstacleTransform.localPosition = localPosition;
			obstacleTransform.localRotation = localRotation;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Spawns each child Pointer and yields a frame between them, so with N colliders the last
	/// spawns N-1 frames after the first.
	/// </summary>
	IEnumerator ActivateColliders()
	{
		for(int i = 0; i < Colliders.Length; i++)
		{
			Colliders[i].Spawn();
			yield return null;
		}
	}
}
