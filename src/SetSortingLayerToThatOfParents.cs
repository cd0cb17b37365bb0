/*
 * On Awake copies the parent renderer's sorting layer to this renderer, leaving it unchanged when
 * the parent has no renderer.
 */
using UnityEngine;

public class SetSortingLayerToThatOfParents : MonoBehaviour 
{
	void Awake () 
	{
        if (transform.parent.GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().sortingLayerID = transform.parent.GetComponent<Renderer>().sortingLayerID;
        }
	}
}
