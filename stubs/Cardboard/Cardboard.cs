// Stand-in for the Cardboard VR SDK's Cardboard component (a device stand-in): it only holds its enabled switch.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
}
