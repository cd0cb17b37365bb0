/*
 * A singleton, set in Awake, that decides whether a lamper unlock happens for a given difficulty
 * and chunk type. CalculateUnlockChance walks the LamperUnlocks of that type and rolls each entry
 * matching the difficulty against its Percentage. On the first success it stores the lamper in
 * LamperToUnlock and returns the Forest or Lava unlock chunk. Rolls come from a ring of 1000
 * numbers drawn once in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterUnlockHandler : MonoBehaviour {
    [HideInInspector]
    public GameObject LamperToUnlock;
    
    [HideInInspector]
    public int UnlockDifficulty;

    [Serializable]
    public struct DifficultyAndPercentage
    {
        public int Difficulty;
        public int Percentage;
    }

    [Serializable]
    public struct LamperUnlock
    {
        public GameObject UnlockableLamper;
        public List<DifficultyAndPercentage> AvailableInDifficulties;
        public AbstractChunk.ChunkType type;
    }

    public AbstractChunk ForestUnlockChunk;
    public AbstractChunk LavaUnlockChunk;
    public List<LamperUnlock> LamperUnlocks;

    private const int PrepopulatedNumberCount = 1000;
    private System.Random rand = new System.Random();
    private int[] PrepopulatedRandomNumbers = new int[PrepopulatedNumberCount];
    private int currentRandomIndex;

    public static CharacterUnlockHandler instance;

    void Awake()
    {
        instance = this;
        for (int i = 0, j = PrepopulatedNumberCount; i < j; i++)
        {
            // The upper bound of Next is exclusive, so each stored roll is 1 to 100.
            PrepopulatedRandomNumbers[i] = rand.Next(1, 101);
        }
    }

    bool CalculateOdds(List<DifficultyAndPercentage> availableInDifficulties, int difficulty)
    {
        for(int i = 0, j = availableInDifficulties.Count; i < j; i++)
        {
            if(availableInDifficulties[i].Difficulty == difficulty)
            {
                var result = PrepopulatedRandomNumbers[currentRandomIndex];
                // The index wraps around, so after 1000 rolls the same sequence repeats.
                currentRandomIndex = (currentRandomIndex + 1) % PrepopulatedNumberCount;
                // Percentage 30 succeeds on rolls 1 to 30, which is 30 of the 100 values. Every
                // matching entry uses up a roll even when it fails, and a repeated difficulty gets
                // a second roll.
                if (result <= availableInDifficulties[i].Percentage) return true;
            }
        }
        return false;
    }

    AbstractChunk GetChunkBasedOnType(AbstractChunk.ChunkType type)
    {
        if(type == AbstractChunk.ChunkType.Forest)
        {
            return ForestUnlockChunk;
        }
        if(type == AbstractChunk.ChunkType.Lava)
        {
            return LavaUnlockChunk;
        }
        return null;
    }

    public AbstractChunk CalculateUnlockChance(int difficulty, AbstractChunk.ChunkType type)
    {
        for(int i = 0, j = LamperUnlocks.Count; i < j; i++)
        {
            if (LamperUnlocks[i].type.Equals(type))
            {
                var result = CalculateOdds(LamperUnlocks[i].AvailableInDifficulties, difficulty);
                if (result)
                {
                    LamperToUnlock = LamperUnlocks[i].UnlockableLamper;
                    return GetChunkBasedOnType(LamperUnlocks[i].type);
                }
                else
                {
                    // A failed roll clears LamperToUnlock. If no entry has the requested type, the
                    // previous value is kept.
                    LamperToUnlock = null;
                }
            }
        }

        return null;
    }
}
