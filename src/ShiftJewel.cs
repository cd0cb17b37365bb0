/*
 * Moves the child Jewel up by shift once and then removes this component. If no Jewel is found at
 * Start, Update retries about once a second until one appears.
 */
using UnityEngine;

public class ShiftJewel : MonoBehaviour
{
	#region accessors
	public Jewel ChildJewel
	{
		get
		{
			if (jewel == null)
			{
				jewel = GetComponentInChildren<Jewel>();
			}
			return jewel;
		}
	}

	public Transform JewelTransform
	{
		get
		{
			if (jewelTransform == null)
			{
				// The transform is cached only once a Jewel exists, so a missing Jewel is looked
				// up again on every access.
				Jewel cJewel = ChildJewel;
				if (cJewel != null)
				{
					jewelTransform = cJewel.transform;
				}
			}
			return jewelTransform;
		}
	}
	#endregion

	#region public variables
	public float shift;
	#endregion

	#region private variables
	private bool callAgain;
	private float timer;
	#endregion

	#region Caching Variables

	Jewel jewel;
	Transform jewelTransform;

	#endregion

	#region unity functions
	void Start () 
	{
		timer = 0;
		callAgain = false;
		Shift();
	}

	// Update is called once per frame
	void Update () 
	{
		if (callAgain && timer > 1)
		{
			Shift();
			timer = 0;
		}
		timer += Time.deltaTime;
	}
	#endregion
	#region private functions

	private void Shift()
	{
		if (JewelTransform != null)
		{
			JewelTransform.position += new Vector3(0, shift, 0);
			// Destroying only this component keeps the offset from being applied more than once.
			Destroy(this);
		}
		else
		{
			callAgain = true;
		}
	}
	#endregion
}
