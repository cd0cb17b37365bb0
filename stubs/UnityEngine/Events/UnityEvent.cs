// Stand-in for UnityEngine.Events' UnityAction (engine stand-in): the scripts import the namespace and call nothing in it.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
