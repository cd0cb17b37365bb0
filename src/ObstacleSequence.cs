/*
 * Serializable named obstacle sequence with a difficulty, enabled flag, selection weight and its
 * obstacle slots.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObstacleSequence
{
	public int Difficulty;
	public string Name;
	public bool Enabled = true;
	public int Weight = 1;
	public List<ObstacleObject> DesignObstaclePrefabs = new List<ObstacleObject>();
}
