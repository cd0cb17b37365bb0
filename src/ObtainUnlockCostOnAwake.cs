/*
 * Reads the coin unlock cost from the parent's CharacterSelectionSlot on Awake, shows it in a
 * child TextMesh and exposes it as UnlockCost.
 */
using UnityEngine;

public class ObtainUnlockCostOnAwake : MonoBehaviour
{
    TextMesh tm;
    public int UnlockCost {get; private set;}

    void Awake()
    {
        tm = GetComponentInChildren<TextMesh>();
        Transform parent = transform.parent;
        CharacterSelectionSlot selectSlot = parent.GetComponent<CharacterSelectionSlot>();
        int unlockCost = selectSlot.CoinsToUnlock;
        tm.text = unlockCost.ToString();
        UnlockCost = unlockCost;
    }

}
