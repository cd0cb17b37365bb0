/*
 * At start, unlocks the CharacterSelectionSlot on the same object by calling its UnlockLamper.
 */
using UnityEngine;

public class UnlockCharacter : MonoBehaviour {

	// Use this for initialization
	void Start()
    {
        CharacterSelectionSlot charSlot = GetComponent<CharacterSelectionSlot>();
        charSlot.UnlockLamper();
	}
}
