/*
 * Plays a shrink animation and death sound on an enemy or obstacle, then hands its pooled parent
 * back to the pool. Shrink starts the sound and the "shrink" trigger when an Animator is present.
 * DoneShrinking, if there is a DisableByDistance parent, waits for the sound to end and returns
 * that parent through PoolDictionary. OnEnable caches the transform, renderer and starting
 * material, so OnDisable can restore that material and unit scale for reuse.
 */
using UnityEngine;
using System.Collections;

public class ShrinkScript : MonoBehaviour
{
	private Animator animator;
    private int scoreFromKill = 10;
	private float lifeFromKill = 3;

    public AudioClip DeathSound;
    private AudioSource source;
	
	public int ScoreFromKill
	{
		get
		{
			return scoreFromKill;
		}
	}
	
	public float LifeFromKill
	{
		get
		{
			return lifeFromKill;
		}
	}
	
	public bool isEnemy;

    private float enemyLifeReward = 2;
    private int enemyScoreReward = 5;
    private float obstacleLifeReward;
    private int obstacleScoreReward;

	private Renderer _renderer;
	private Material startMat;
	private Transform ctrans;
	
	void Start ()
	{
        animator = GetComponent<Animator>();

        // Rewards are fixed by isEnemy in Start: enemies give 5 score and 2 life, obstacles give
        // the unset defaults of 0 and 0, replacing the initial 10 and 3.
        if (isEnemy)
        {
            scoreFromKill = enemyScoreReward;
            lifeFromKill = enemyLifeReward;
        }
        else
        {
            scoreFromKill = obstacleScoreReward;
            lifeFromKill = obstacleLifeReward;
        }

	}
	private void OnEnable()
	{
		if(ctrans == null)
		{
			ctrans = transform;
		}
		if(_renderer == null)
		{
			_renderer = GetComponentInChildren<Renderer>();
		}
		if(startMat == null && _renderer != null)
		{
			startMat = _renderer.sharedMaterial;
		}
	}
	
	public void DoneShrinking()
	{
		DisableByDistance disableScript = GetComponentInParent<DisableByDistance>();
		if(disableScript != null)
		{
			StartCoroutine(FinishShrinking());
		}
	}
	void OnDisable()
	{
		if(_renderer != null)
		{
			_renderer.sharedMaterial = startMat;
		}
		ctrans.localScale = Vector3.one;
	}
	private IEnumerator FinishShrinking()
    {
        // source stays null if Shrink never ran or found no AudioSource, and then the object is
        // returned at once.
        if (source != null)
        {
            while (source.isPlaying) { yield return null; }
        }
		GameObject toReturn = GetComponentInParent<DisableByDistance>().gameObject;

        PoolDictionary.Instance.ReturnToPool(toReturn);
        yield return null;
    }
	
	public void Shrink()
	{
		if (animator != null)
		{
            source = GetComponent<AudioSource>();
            if (DeathSound != null && source != null)            
            {
                source.PlayOneShot(DeathSound);
            }
			animator.SetTrigger("shrink");
		}
	}
}
