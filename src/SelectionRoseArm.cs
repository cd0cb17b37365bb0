using UnityEngine;
using System.Collections;

// This script manages the spawn animation of the arms of the selection rose.
public class SelectionRoseArm : MonoBehaviour
{
    // The time since the start of the script.
    private float Now = 0;
    // Reference to the source of the arms, which consists of two parts, which extend together.
    public Transform SourceTransform;
    // Prefab object of the symbol that should be at the end of the arms.
    public GameObject Prefab;
    // The destination of the child, the symbol.
    public Transform DestTrans;
    // The transform component of this game object.
    private Transform trans;
    // This selection rose's choice object.
    private GameObject choiceObj;

    // The final scale of the arm.
    public float FinalYScale = 50;
    // The scale of the arm in the X axis.
    public float XScale = 0.5f;
    // The scale of the arm in the Z axis.
    public float ZScale = 1;
    // The total time of the animation.
    public float Duration = 0.5f;

    /// <summary>
    /// Caches the transform on first use.
    /// </summary>
    private Transform objectTransform
    {
        get
        {
            if (trans == null)
            {
                // Null transform, set it now!
                trans = transform;
            }
            return trans;
        }
    }

    public string ID { get; set; }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(UpdateEnumerator());
    }

    void OnDisable()
    {
        Die();
    }

    /// <summary>
    /// Grows the arm along Y over Duration, then spawns the symbol at its end.
    /// </summary>
    private IEnumerator UpdateEnumerator()
    {
        // Divides by the parent's scale so the world size matches the set values; a parent Y scale
        // of 2 turns 50 into 25.
        Vector3 ParentScale = objectTransform.parent.localScale;
        XScale /= ParentScale.x;
        ZScale /= ParentScale.z;
        FinalYScale /= ParentScale.y;

        while (Now <= Duration)
        {
            // Now / Duration runs from 0 to 1; Now rises by frame time each step.
            objectTransform.localScale = new Vector3(XScale, Mathf.Lerp(0, FinalYScale, Now / Duration), ZScale);
            Now += Time.deltaTime;
            yield return new WaitForSeconds(0);
        }
        objectTransform.localScale = new Vector3(XScale, FinalYScale, ZScale);
        // Moves the arm under SourceTransform; parent is read again below, so the symbol joins
        // that new parent.
        objectTransform.parent = SourceTransform;
        choiceObj = PrefabHelper.Spawn(Prefab);
        Transform choiceObjTrans = choiceObj.transform;
        // The symbol is placed at DestTrans, then detached so it takes the prefab's scale
        // unaffected by parents.
        choiceObjTrans.parent = DestTrans;
        choiceObjTrans.localPosition = Vector3.zero;
        choiceObjTrans.localRotation = Quaternion.identity;
        choiceObjTrans.parent = null;
        choiceObjTrans.localScale = Prefab.transform.localScale;
        choiceObjTrans.parent = objectTransform.parent;
    }

    /// <summary>
    /// Also called from OnDisable, so disabling the arm destroys it together with its symbol.
    /// </summary>
    public void Die()
    {
        if (choiceObj != null)
        {
            choiceObj.SendMessage("Die");
        }
        Destroy(gameObject);
    }
}
