/*
 * Destroys this object as soon as it is enabled if a PlayerPrefs key exists for the chosen lamper,
 * so the object stays only while that lamper is not yet freed.
 */
using UnityEngine;

public class DestroyNotFreedIfFreed : MonoBehaviour {

	/// <summary>
	/// Indexed by the enum's integer value, so the order must match UnlockableLampers, with
	/// Professor at index 2 and Princess at 3.
	/// </summary>
	private string[] MapEnumString = new string[]{"LamperLamperNinja","LamperLamperPirate","LamperLamperProfessor","LamperLamperPrincess"};

	private const string NinjaPrefKey = "LamperLamperNinja";
	private const string PiratePrefKey = "LamperLamperPirate";
	private const string PrincessPrefKey = "LamperLamperPrincess";
	private const string ProfessorPrefKey = "LamperLamperProfessor";

	public bool Flip;

	public enum UnlockableLampers{
		Ninja,
		Pirate,
		Professor,
		Princess
	}

	public UnlockableLampers ReferencedLamper;

	void OnEnable()
	{
		bool freed = PlayerPrefs.HasKey (MapEnumString [(int)ReferencedLamper]);

		if (freed) {
			Destroy (this.gameObject);
		}

	}

}
