// Stand-in for Unity's physics: colliders, bodies (kept, not simulated), collisions the host delivers,
// and raycasts against a sphere around each collider.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual float Radius
        {
            get { return 0.5f; }
        }

        internal virtual Vector3 Center
        {
            get { return transform.position; }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override float Radius
        {
            get { return radius; }
        }

        internal override Vector3 Center
        {
            get { return transform.TransformPoint(center); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // A body of mass 1: an impulse or velocity change adds at once, a force over one step.
            bool atOnce = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
            velocity += atOnce ? force : force * Time.fixedDeltaTime;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            // The position is ignored, so no spin results, whereas Unity also adds torque from the
            // point's offset to the centre of mass.
            AddForce(force, mode);
        }

        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque * Time.fixedDeltaTime;
        }
    }

    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (!c.enabled)
                {
                    continue;
                }
                Vector3 offset = ray.origin - c.Center;
                float b = Vector3.Dot(offset, ray.direction);
                float disc = b * b - (Vector3.Dot(offset, offset) - c.Radius * c.Radius);
                if (disc < 0f)
                {
                    continue;
                }
                float t = -b - Mathf.Sqrt(disc);
                // A ray that starts inside the sphere falls back to the exit point and hits it,
                // whereas Unity does not detect colliders that contain the ray's origin.
                if (t < 0f)
                {
                    t = -b + Mathf.Sqrt(disc);
                }
                if (t >= 0f && t <= maxDistance && (!hit || t < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(t), distance = t };
                }
            }
            return hit;
        }
    }

    // One fixed projection: a 1080x1920 screen, 100 pixels a world unit, looking along the camera's forward.
    public class Camera : Behaviour
    {
        const float Width = 1080f;
        const float Height = 1920f;
        const float PixelsPerUnit = 100f;

        public RenderTexture targetTexture;

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Width / 2f) / PixelsPerUnit, (position.y - Height / 2f) / PixelsPerUnit, position.z);
            return transform.TransformPoint(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(local.x * PixelsPerUnit + Width / 2f, local.y * PixelsPerUnit + Height / 2f, local.z);
        }
    }
}
