using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This script displays the average FPS over the last FPSQueueMax frames, within a TextMesh.
/// </summary>
[RequireComponent (typeof (TextMesh))]
public class DisplayFPS : MonoBehaviour {

	TextMesh text;

	/// <summary>
	/// The update frequency.
	/// </summary>
	public int UpdateFrequency;
	
	float passed;

	public int FPSQueueMax;
	Queue<float> FPSQueue;

	int prevFPS;

	/// <summary>
	/// Gets or sets the content of the FPS Test at anytime.
	/// </summary>
	string Content {
		get {
			return text.text;
		}
		set {
			text.text = value;
		}
	}

	float AverageFPS{
		get{
			float sum = 0;
			foreach(float frame in FPSQueue){
				sum += frame;
			}

			return sum / FPSQueue.Count;
		}
	}

	float FPS {
		get {
			return 1f / Time.deltaTime;
		}
	}
	
	void Start () {
		text = GetComponent<TextMesh>();
		FPSQueue = new Queue<float>();
	}
	
	void Update () {	
		
		FPSQueue.Enqueue(FPS);
		
		// Keeps the queue at FPSQueueMax entries at most.
		if(FPSQueue.Count > FPSQueueMax)
			FPSQueue.Dequeue();
		
		int currentFPS = (int)AverageFPS;
		
		if(currentFPS != prevFPS)
		{
			Content = currentFPS.ToString();
			prevFPS = currentFPS;
		}

	}
	
}
