// Stand-in for UnityEngine.EventSystems.UIBehaviour (engine stand-in): the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
