// Stand-in for UnityEngine.Rigidbody and Collision (engine stand-in): a Rigidbody only marks its colliders as a body for the collision messages; no dynamics.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }

    // What OnCollisionEnter/Stay/Exit receive: the other collider and the object it belongs to.
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public Transform transform { get { Rigidbody body = collider.Body; return body != null ? body.transform : collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
    }
}
