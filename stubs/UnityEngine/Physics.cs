// Stand-in for UnityEngine (Unity 4): colliders, CharacterController, Rigidbody, Collision, Physics and NavMeshAgent.
// No physics simulation: contacts are delivered by EngineHost.Contact.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
    }
    public class BoxCollider : Collider { }

    public enum CollisionFlags { None = 0 }

    public sealed class CharacterController : Collider
    {
        // The ground is the plane y = 0: a controller on it is grounded, and Move does not take it below.
        public bool isGrounded { get { return transform.position.y <= 0; } }
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            if (p.y < 0) p.y = 0;
            transform.position = p;
            return CollisionFlags.None;
        }
    }

    public sealed class Rigidbody : Component { }

    public sealed class Collision
    {
        public readonly Collider collider;
        internal Collision(Collider other) { collider = other; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    // Walks straight toward its destination at its speed, facing it, until within stoppingDistance.
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        Vector3 _destination;
        bool hasPath, stopped;

        public bool SetDestination(Vector3 target) { _destination = target; hasPath = true; return true; }
        public void Stop(bool stopUpdates) { stopped = true; }
        public void Resume() { stopped = false; }

        internal override void Tick()
        {
            if (!hasPath || stopped) return;
            Vector3 to = _destination - transform.position;
            if (to.magnitude <= stoppingDistance) return;
            Vector3 flat = new Vector3(to.x, 0, to.z);
            if (flat != Vector3.zero) transform.rotation = Quaternion.LookRotation(flat);
            float step = Mathf.Min(speed * Time.deltaTime, to.magnitude - stoppingDistance);
            transform.position += to.normalized * step;
        }
    }
}
