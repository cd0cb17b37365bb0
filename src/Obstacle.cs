/*
 * The base for obstacles: every trigger entry passes the entering transform to the virtual
 * Trigger, which does nothing here.
 */
using UnityEngine;

[SelectionBase]
public class Obstacle : SoundGeneratingObject {
	public string DictionaryOverrideKey;
    public const string CrushSoundKey = "Crush";
    public const string FlyBy = "FlyBy";
    public float Bounty = 0;
    public virtual void Trigger (Transform other){

	}
	/// <summary>
	/// Subclasses change behaviour by overriding Trigger, not this handler.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		Trigger (other.transform);
	}
}
