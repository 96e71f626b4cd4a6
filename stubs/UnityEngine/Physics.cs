// Stand-in for UnityEngine's physics types and Terrain: nothing moves or collides by itself, flags are kept as set.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; }
    }

    public static class Physics
    {
        /// <summary>
        /// This always reports no hit with a default RaycastHit, whereas Unity tests the scene's
        /// colliders.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return false;
        }
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get; private set; }

        public Terrain() { if (activeTerrain == null) activeTerrain = this; }

        public float SampleHeight(Vector3 worldPosition) => transform.position.y;
    }
}
