using UnityEngine;

/// <summary>
/// Collectables defines a basic collectable in the game, that will provide a
/// score amount when collected.
/// </summary>
public abstract class AbstractCollectable : LogicSpeaker 
{
	#region Public Variable
	public int Score;
	#endregion

	#region Protected/Private (Shared/Inherid) Variable
	protected Transform myTransform;
	protected GameObject myGameObject;
	protected Animator myAnimator;
	/// <summary>
	/// Blocks a second collection while the object is still being processed after it is
	/// deactivated; it is cleared again on enable.
	/// </summary>
	protected bool isUsed;

	protected bool isActive 
	{ 
		get
		{
			if (myGameObject != null) 
			{
				return myGameObject.activeSelf;
			}
			return false;
		} 
	}
	#endregion


	public string ScoreChannel = "Score";
	public string BonusChannel = "Bonus";

	/// <summary>
	/// Behaviour of the collectable object once collected.
	/// </summary>
	/// <param name="baseLamper">Lamper that has collected this powerup.</param>
	protected abstract void OnCollect(Baselamper baseLamper);

	#region Unity Methods	
	private void OnEnable()
	{
		isUsed = false;
		if (myAnimator != null)
		{
			myAnimator.SetTrigger("idle");
		}
	}

	private void Awake()
	{
		// Initiate runs before the transform and animator are cached.
		Initiate();

		myTransform = transform;
		myGameObject = gameObject;

		myAnimator = myGameObject.GetComponentInChildren<Animator>();
		if (myAnimator != null)
		{
			myAnimator.logWarnings = false;
		}
		isUsed = false;
	}
	#endregion

	// Cache
	AudioSource source = null;
	public AudioSource Source
	{
		get
		{
			if (!source)
                source = GetComponent<AudioSource>();
            return source;
        }
	}
	
	#region Public Function(s)

	/// <summary>
	/// Run when the Lamp collects this collectable.
	/// </summary>
	/// <param name="baseLamper">The Lamper that has collected this collectable.</param>
	public virtual void Collect (Baselamper baseLamper, bool flourish = true)
	{
		// Use becuase of active becomes deactive,but object is still being processed,prevent aduio and score being acquired more than twice 
		if (!isUsed && isActive)
		{
			// Score is added only when the lamper's score mechanic counts collectables.
			if (baseLamper.ScoreSelectionMechanic.ByCollectables)
			{
				AddScore(Score);
			}
			if (flourish)
			{
				baseLamper.GetComponent<Animator>().SetTrigger("flourish");
			}
			PlayAudio();

			if (myAnimator != null)
			{
				myAnimator.SetTrigger("collect");
			}

			OnCollect(baseLamper);
			// The flag is set after OnCollect.
			isUsed = true;
		}
	}
	#endregion

	#region Protected/Private Function(s)
/// <summary>
/// Method that send attempts to add to player's score
/// </summary>
/// <param name="amount"> value of score that will added to PlayerData </param>
	protected void AddScore(int amount)
	{
        // Score is raised asynchronously on the "Score" logic channel; the event's Channel field
        // names the listener.
        NotificationEvent scoreEvent = new NotificationEvent("AddScore");
        scoreEvent["AddScore"] = amount;
		scoreEvent["Channel"] = ScoreChannel;
		AsyncRaiseLogicEvent(scoreEvent, "Score");
	}
/// <summary>
/// at the beginning of COllect, plays the audio if any is attached
/// </summary>
	protected virtual void PlayAudio()
	{
		if (CollectionSound != null)
		{
            // The pitch is reset to 1 because Coin changes Source.pitch per pickup.
            Source.pitch = 1;
            Source.PlayOneShot(CollectionSound);
		}
	}

    protected virtual void PlayAudio(float pitch, float volume)
    {
        if (CollectionSound != null)
        {
            Source.pitch = pitch;
            Source.PlayOneShot(CollectionSound, volume);
        }
    }
    #endregion
    public AudioClip CollectionSound;
}
