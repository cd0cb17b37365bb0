/*
 * Turns a plant to face the lamper singleton whenever one of its child ColliderScripts fires, and
 * plays a bite animation and sound when something enters its own trigger. Start must run first,
 * since it caches the transform, animator and lamper that both paths use.
 */
using UnityEngine;

[SelectionBase]
public class BitingPlant : MonoBehaviour 
{
	#region PRIVATE VARIABLES
	private Transform trans;
	private Animator animator;
    private Baselamper lamp;
    private Transform lampTrans;
    #endregion

    #region PUBLIC VARIABLES
    public AudioClip BiteSound;
    public float RotationSpeed = 100f;

	public float maxVolumeModifier = 0.25f;
	public float pitchRandomness = 0.2f;
	#endregion

	#region UNITY FUNCTIONS
	// Use this for initialization
	void Start () 
	{
        animator = GetComponent<Animator>();
		trans = transform;

		// StareAtTarget is passed as the middle of the three DetailedSubscribe callbacks on every
		// child ColliderScript; the other two are null.
		ColliderScript[] subColliders = GetComponentsInChildren<ColliderScript>();
		foreach (ColliderScript col in subColliders)
		{
			col.DetailedSubscribe(null, StareAtTarget, null);
		}
        
        lamp = Baselamper.Instance;
        lampTrans = lamp.transform;       
    }
    #endregion
    
    public void StareAtTarget(Transform t, GameObject source)
    {
        // Both arguments are ignored. Going into local space and back out with TransformDirection
        // drops the plant's position, which leaves a vector from the plant toward the lamper in
        // world axes when the scale is uniform.
        Vector3 local_pos = trans.InverseTransformPoint(lampTrans.position);
        Vector3 world_pos = trans.TransformDirection(local_pos);
        // Projecting onto the plane normal to the plant's up axis restricts the turn to that axis.
        // A lamper straight above or below gives a zero vector, which is skipped because
        // LookRotation then has no direction to face.
        Vector3 projection = Vector3.ProjectOnPlane(world_pos, trans.up);
        if (projection.sqrMagnitude != 0)
        {
            trans.rotation = Quaternion.LookRotation(projection, trans.up);
        }
    }
    
    #region PRIVATE FUNCTIONS
    public void OnTriggerEnter(Collider other)
    {
        // Any collider that enters triggers the attack, as long as Start found the lamper and an
        // Animator.
        if (lamp != null && animator != null)
        {
            animator.SetTrigger("attack");
            AudioSource source = GetComponent<AudioSource>();
            // Skipping while the source is playing keeps bites from overlapping. With the default
            // values, volume falls in 0.75–1 and pitch in 0.8–1.2.
            if (source != null && !source.isPlaying)
            {
                source.volume = Random.Range(1f - maxVolumeModifier, 1f);
                source.pitch = Random.Range(1f - pitchRandomness, 1f + pitchRandomness);
                source.PlayOneShot(BiteSound);
            }
        }
    }
	#endregion
}
