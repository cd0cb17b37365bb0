/*
 * Moves a scroll between its resting pose and a display pose when it is targeted, opening its
 * animator and fading its text and sprites in, then reverses all of that when something else is
 * targeted. LogicEventHandler routes Type=Notification events to HandleNotification, which passes
 * Notification=Target events to HandleSelect; that starts Unroll or Roll. The two coroutines share
 * isUnRolled: each checks it after every frame and quits once the other has flipped it. FadeText
 * plays the same role for the four fade coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[SelectionBase]
public class HighScoreScroll : LogicListener
{
	private const float UnfoldedDurationThrehold = 2;
	public Vector3 MoveToOffset;
	public float MoveToSpeed = 5f;
	private bool isUnRolled;
	private bool canPlay = true;
	public AudioClip UnrollSound;
	private Animator animator;
	private SpriteRenderer[] srenderers;
	private float unfoldedTime;
	private float foldedTime;
	private string selectedName;
	private bool FadeText = true;
	private Quaternion StartRotation;
	private Quaternion ToRotation;
	private Vector3 StartPosition;
	
	/// <summary>
	/// Queried afresh on every access, unlike childRenderers, which is cached after its first call.
	/// </summary>
	private TextMesh[] text
	{
		get
		{
			return this.GetComponentsInChildren<TextMesh>();
		}
	}
	
	private SpriteRenderer[] childRenderers
	{
		get
		{
			if (this.srenderers == null)
			{
				this.srenderers = this.GetComponentsInChildren<SpriteRenderer>();
			}
			return this.srenderers;
		}
	}
	
	private float UnfoldedDuration
	{
		get
		{
			return this.foldedTime - this.unfoldedTime;
		}
	}
	
	public override void LogicEventHandler(CustomEvent logicEvent)
	{
		if (logicEvent.ContainsKey("Type"))
		{
			var type = (string) logicEvent["Type"];
			switch (type)
			{
			case "Notification":
				this.HandleNotification(logicEvent);
				break;
			}
		}
	}
	
	private void HandleNotification(CustomEvent logicEvent)
	{
		var notification = (string) logicEvent["Notification"];
		switch (notification)
		{
		case "Target":
			this.HandleSelect(logicEvent);
			break;
		}
	}
	
	private void HandleSelect(CustomEvent logicEvent)
	{
		var target = (GameObject) logicEvent["Target"];
		if (target != null)
		{
			this.selectedName = target.name;
		}
		if (this.animator != null)
		{
			// Both coroutines are started only when Start found an Animator child, which Roll
			// relies on when it sets Open.
			if (ChildcareHelper.IsChildOf(this.gameObject, target))
			{
				{
					this.isUnRolled = true;
					StartCoroutine(this.Unroll());
				}
			}
			else
			{
				StartCoroutine(this.Roll());
				// Cleared after StartCoroutine returns, which happens at Roll's first yield.
				// Roll's check after that yield therefore already sees false and keeps moving.
				this.isUnRolled = false;
			}
		}
	}
	
	private void Start()
	{
		this.StartRotation = transform.rotation;
		// Keeps the starting pitch and yaw but zeroes the roll angle, so the displayed scroll sits
		// level.
		this.ToRotation = Quaternion.Euler(transform.eulerAngles.x,transform.eulerAngles.y,0);
		this.StartPosition = transform.position;
		this.animator = this.GetComponentInChildren<Animator>();
		var tms = this.text;
		// Text and sprites start fully transparent and only appear once Unroll reaches its target.
		for (int i = 0, j = tms.Length; i < j; i++)
		{
			var old = tms[i].color;
			tms[i].color = new Color(old.r, old.g, old.b, 0);
		}
		var srs = this.childRenderers;
		for (int i = 0, j = srs.Length; i < j; i++)
		{
			var old = srs[i].color;
			srs[i].color = new Color(old.r, old.g, old.b, 0);
		}
	}
	
	private IEnumerator Unroll()
	{
		this.unfoldedTime = Time.realtimeSinceStartup;
		// The sound plays only when the scroll is not already at its target. canPlay stays false
		// until a Roll finishes, so re-targeting while the scroll is open does not replay it.
		if (GetComponent<AudioSource>() != null && canPlay && Vector3.Distance(transform.position,MoveToOffset)>0.1) {
			GetComponent<AudioSource>().PlayOneShot(UnrollSound);
			canPlay = false;
		}
		if (this.animator != null)
		{
			this.animator.SetBool("Open", true);
		}
		this.FadeText = false;
		// MoveToOffset is used as a world position, not as an offset. Lerping by MoveToSpeed times
		// deltaTime covers a fixed share of the remaining gap each frame, about 8% at speed 5 and
		// 60 frames per second, so the 0.1 threshold and the snap below finish the approach.
		while (Vector3.Distance(transform.position,MoveToOffset)>0.1 )
		{					
			transform.position = Vector3.Lerp(transform.position, this.MoveToOffset, this.MoveToSpeed * Time.deltaTime);
			transform.rotation = Quaternion.Lerp (transform.rotation, ToRotation, this.MoveToSpeed * Time.deltaTime);

			yield return null;

			if( !isUnRolled ){
				yield break;
			}

		}
		isUnRolled = true;
		transform.position = MoveToOffset;
		transform.rotation = ToRotation;
		var tm = this.text;
		for (var i = 0; i < tm.Length; i++)
		{
			StartCoroutine(this.FadeInText(tm[i]));
		}
		var sr = this.childRenderers;
		for (var i = 0; i < sr.Length; i++)
		{
			StartCoroutine(this.FadeInIcon(sr[i]));
		}
	}
	
	private IEnumerator Roll()
	{
		this.foldedTime = Time.realtimeSinceStartup;
			this.animator.SetBool("Open", false);
			this.FadeText = true;
			var tm = this.text;
			for (var i = 0; i < tm.Length; i++)
			{
				StartCoroutine(this.FadeOutText(tm[i]));
			}
			var sr = this.childRenderers;
			for (var i = 0; i < sr.Length; i++)
			{
				StartCoroutine(this.FadeOutIcon(sr[i]));
			}
			// Uses a tighter 0.01 threshold than Unroll before snapping back to the start pose.
			while (Vector3.Distance(transform.position,StartPosition)>0.01)
			{
				
				transform.position = Vector3.Lerp(transform.position, this.StartPosition, this.MoveToSpeed * Time.deltaTime);
				transform.rotation = Quaternion.Lerp (transform.rotation, StartRotation, this.MoveToSpeed * Time.deltaTime);

				yield return null;

				if( isUnRolled ){
					yield break;
				}
			}
			canPlay = true;
			isUnRolled = false;
			transform.position = StartPosition;
			transform.rotation = StartRotation;
	}

	private IEnumerator FadeInText(TextMesh tMesh)
	{
		while (!this.FadeText && tMesh != null && tMesh.color.a < 1f)
		{
			var old = tMesh.color;
			// Steps alpha by 0.2 per frame, so a full fade takes five frames regardless of frame
			// rate; flipping FadeText stops it midway.
			tMesh.color = new Color(old.r, old.g, old.b, Mathf.MoveTowards(old.a, 1f, 0.2f));
			yield return null;
			
		}
		yield break;
	}

	private IEnumerator FadeOutText(TextMesh tMesh)
	{
		while (this.FadeText && tMesh != null && tMesh.color.a > 0f)
		{
			var old = tMesh.color;
			tMesh.color = new Color(old.r, old.g, old.b, Mathf.MoveTowards(old.a, 0f, 0.2f));
			yield return null;
			
		}
		yield break;
	}
	
	private IEnumerator FadeInIcon(SpriteRenderer sRend)
	{
		while (!this.FadeText && sRend != null && sRend.color.a < 1f)
		{
			var old = sRend.color;
			sRend.color = new Color(old.r, old.g, old.b, Mathf.MoveTowards(old.a, 1f, 0.2f));
			yield return null;
			
		}
		yield break;
	}
	
	private IEnumerator FadeOutIcon(SpriteRenderer sRend)
	{
		while (this.FadeText && sRend != null && sRend.color.a > 0f)
		{
			var old = sRend.color;
			sRend.color = new Color(old.r, old.g, old.b, Mathf.MoveTowards(old.a, 0f, 0.2f));
			yield return null;
			
		}
		yield break;
	}	
	
	void OnDrawGizmosSelected(){
		Gizmos.color = new Color(0,1,1,0.5f);
		Gizmos.DrawLine(transform.position,MoveToOffset);
		Gizmos.DrawSphere(MoveToOffset,0.3f);
	}
}
