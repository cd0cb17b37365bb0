/*
 * Concrete chunk that, on Initialize, picks one of its Environment options valid for the requested
 * difficulty. It takes that environment from the pool and parents it at the chunk's origin. If
 * none fit, it retries at each lower difficulty and logs an error once it reaches 0. When
 * LevelCreator disallows repeats, the static UsedEnvironments map, keyed by chunk name, records
 * the environment names already used so each is picked once before the record is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chunk : AbstractChunk {
	//Don't ask why this is AbstractChunk and not Chunk, 
	//it is because the construction of the chunk hierarchy
	//was VERY LATE and would have been easier to archive *before* all the levels existed
	//Worth doing someday if we have the time to rebuild/update all our levels into prefab inheritance

	public List<Environment> EnvironmentsOptions = new List<Environment>();
	/// <summary>
	/// Both are cleared and refilled on every OnInit, so they only describe the current difficulty.
	/// </summary>
	private List<Environment> ValidEnvironments = new List<Environment>();
	private HashSet<string> ValidEnvironmentNames = new HashSet<string>();

	/// <summary>
	/// Static and keyed by GameObject name, so all chunk instances sharing a name share one history
	/// of used environments.
	/// </summary>
	public static Dictionary<string, HashSet<string>> UsedEnvironments = new Dictionary<string, HashSet<string>>();
	
	private HashSet<int> difficulties;
	public override HashSet<int> Difficulties
    {
        get
        {
            if (difficulties == null)
            {
                difficulties = new HashSet<int>();
                // Union of every option's difficulties, computed once; options added after the
                // first read are not reflected.
                for (int i = 0; i < EnvironmentsOptions.Count; ++i)
                {
                    difficulties.UnionWith(EnvironmentsOptions[i].Difficulties);
                }
            }
            return difficulties;
        }
    }
	private int chunkDifficulty;
    public override int CurrentDifficulty
    {
        get
        {
            // Reads from the spawned environment, so it only works after OnInit has produced one.
            return Environment.GetComponent<Environment>().CurrentDifficulty;
        }
    }

    public GameObject entryPoint;
	[HideInInspector]
	public GameObject Environment;
	
	private List<Environment> availableEnvironments;
	protected List<Environment> AvailableEnvironments
	{
		get
		{
			if (availableEnvironments == null)
			{
				availableEnvironments = new List<Environment>();
				
				for (int i = 0; i < EnvironmentsOptions.Count; i++)
				{
					if (EnvironmentsOptions[i] == null)
					{
						throw new UnityException("The given Environment of Chunk " + name + " is null");
					}
					// Each option appears Weight times, so options with weights 2 and 3 give a
					// five-entry list in which the second holds three slots.
					for (int j = 0; j < EnvironmentsOptions[i].Weight; j++)
					{
						availableEnvironments.Add(EnvironmentsOptions[i]);
					}
				}
			}
			return availableEnvironments;
		}
	}
	private int envWeight;

    public override int weight
    {
        get
        {
			// Zero doubles as "not yet computed"; the fallback to 1 keeps the sum from staying
			// zero, so it is summed only once. Options weighing 0 and 0 report 1.
			if (envWeight == 0)
			{
				for (int i = 0; i < EnvironmentsOptions.Count; i++)
				{
					if (EnvironmentsOptions[i] == null)
					{
						throw new UnityException("The given Environment of Chunk " + name + " is null");
					}
					envWeight += EnvironmentsOptions[i].Weight;
				}
				if (envWeight == 0)
				{
					envWeight = 1;
				}
			}
			return envWeight;
        }
    }

    public override GameObject Entry
    {
        get { return entryPoint; }
    }

    public GameObject exitPoint;
    public override GameObject Exit
    {
        get { return exitPoint; }
    }

    public override Vector3 ChunkPosition
    {
        get
        {
            return transform.position;
        }

        set
        {
            transform.position = value;
        }
    }

    public override Vector3 ChunkEulerAngle
    {
        get
        {
            return transform.eulerAngles;
        }

        set
        {
            transform.eulerAngles = value;
        }
    }

    protected override void OnInit(int difficulty) {
		if (!UsedEnvironments.ContainsKey(name))
		{
			UsedEnvironments[name] = new HashSet<string>();
		}
		chunkDifficulty = difficulty;
		ValidEnvironments.Clear();
		ValidEnvironmentNames.Clear();
		AddValidEnvironments();
		Environment = GetRandomEnvironment();
		if (Environment != null)
        {
			// Position is set in local space, so the environment origin sits on the chunk origin.
			// Rotation is set in world space to identity, whatever the chunk's own rotation.
			Environment.transform.parent = transform;
			Environment.transform.localPosition = Vector3.zero;
			Environment.transform.rotation = Quaternion.identity;
			var env = Environment.GetComponent<Environment>();
			if(env)
				env.Init(difficulty);
		}
        else
        {
            if (difficulty == 0)
            {
                Debug.LogError("No valid environments could be found in this chunk!");
            }
            else
            {
                // Difficulty steps down one level per retry: a request at 3 with nothing valid
                // tries 2, then 1, then 0.
                OnInit(difficulty - 1);
            }
        }
	}

	private void AddValidEnvironments()
	{
		for (int i = 0; i < EnvironmentsOptions.Count; ++i)
		{
			// Options flagged AlwaysValid are taken at any difficulty.
			if (EnvironmentsOptions[i].AlwaysValid || EnvironmentsOptions[i].Difficulties.Contains(chunkDifficulty))
			{
				ValidEnvironments.Add(EnvironmentsOptions[i]);
				ValidEnvironmentNames.Add(EnvironmentsOptions[i].name);
			}
		}
	}

	protected override void OnTerminate()
	{
		if (Environment != null)
		{
			var env = Environment.GetComponent<Environment>();
			if (env)
				env.TerminateEnvironment(this);
		}
	}
	
	public int EnvironmentCount
    {
		get
		{
			return AvailableEnvironments.Count;
		}
    }
	
	private GameObject GetRandomEnvironment()
	{
        if (ValidEnvironments.Count > 0)
        {
            if (LevelCreator.instance.environmentRepeatAllowed)
            {
                // With repeats allowed, the pick is uniform over valid options and ignores their
                // Weight.
                var index = Random.Range(0, ValidEnvironments.Count);
                GameObject env = ValidEnvironments[index].gameObject;
                return PoolDictionary.Instance.InstantiateFromPool(env, true);
            }
            else
            {
                // Copied so that ExceptWith leaves ValidEnvironmentNames intact.
                HashSet<string> validNames = new HashSet<string>(ValidEnvironmentNames);
                HashSet<string> usedNames = UsedEnvironments[name];
                validNames.ExceptWith(usedNames);
                // Once every valid name has been used, the history is wiped and the full valid set
                // is offered again. With valid {A,B} and used {A,B}, either may come next and is
                // then recorded afresh.
                if (validNames.Count <= 0)
                {
                    usedNames.Clear();
                    validNames = ValidEnvironmentNames;
                }
                string pickedName = RandomlyPickName(validNames);
                Environment validEnv = FindValidEnvironment(pickedName);
                UsedEnvironments[name].Add(pickedName);
                return PoolDictionary.Instance.InstantiateFromPool(validEnv.gameObject, true);
            }
        }
        return null;
	}

	private string RandomlyPickName(HashSet<string> names)
	{
		// Random.Range with integers excludes the upper bound, so the index lands in 0..Count-1
		// and the walk below finds it; an empty set falls through to the exception.
		var index = Random.Range(0, names.Count);
		int i = 0;
		foreach (var item in names)
		{
			if (i++ == index)
			{
				return item;
			}
		}
		throw new UnityException("name not found in environment");
	}

	private Environment FindValidEnvironment(string name)
	{
		for (int i = 0, len = ValidEnvironments.Count; i < len; ++i)
		{
			// Lookup is by name, so two valid options with the same name resolve to the first one.
			if (ValidEnvironments[i].name == name)
				return ValidEnvironments[i];
		}
		return null;
	}
	
	private GameObject GetIndexedEnvironment(int index)
	{
		if (index >= 0 && index < EnvironmentCount)
		{
			GameObject go = EnvironmentsOptions[index].gameObject;
			return PoolDictionary.Instance.InstantiateFromPool(go, true);
		}
		return null;
	}
}
