/*
 * Spreads the direct children of a given transform along world x, spaceApart apart in child order:
 * with 5, the first three land at x 0, 5 and 10 and keep their y and z.
 */
using UnityEngine;

public class PositionGameObjects : MonoBehaviour {

    private int index;
    public float spaceApart = 5.0f;

    public void PositionGameObject(Transform trans)
    {
        index = 0;

        foreach (Transform child in trans.transform)
        {
            Vector3 temp = child.transform.position;
            temp.x = 0f + spaceApart * index;
            child.transform.position = temp;
            index++;
        }

        Debug.Log(index);
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
