// Stand-in for UnityEngine.Physics (engine stand-in): casts against colliders, and the trigger and collision
// messages sent once a step. No dynamics.
namespace UnityEngine
{
    public static class Physics
    {
        internal static void Step() { }
    }
}
