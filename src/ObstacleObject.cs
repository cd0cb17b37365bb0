/*
 * Serializable obstacle slot with a difficulty, placement and candidate prefabs; ObstaclePrefab
 * picks one uniformly at random, or null when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObstacleObject
{
	public int Difficulty;
	public Vector3 Position;
	public Vector3 EulerAngle;
	public List<GameObject> ObstaclePrefabs = new List<GameObject>();
	public void AddObstacle(GameObject obstacle)
	{
		ObstaclePrefabs.Add(obstacle);
	}

	public GameObject ObstaclePrefab
	{
		get
		{
			if(ObstaclePrefabs.Count > 0)
			{
				return ObstaclePrefabs[Random.Range(0, ObstaclePrefabs.Count)];
			}
			return null;
		}
	}
}
