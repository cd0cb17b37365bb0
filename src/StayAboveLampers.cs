using UnityEngine;

//keeps the lanterns above lampers
[ExecuteInEditMode] /* Remove this to make it entirely runtime. */
public class StayAboveLampers : MonoBehaviour
{
	public Vector3 Offset;

	public Transform Anchor;
	
	private Transform tran;
	
	// Use this for initialization
	private void Start ()
	{
		// The transform is cached once in Start.
		tran = transform;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (Anchor != null)
		{
			// Runs in edit mode as well, so the object follows its anchor in the editor too.
			tran.position = Anchor.position + Offset;
		}
	}
}
