// Stand-in for the Unity engine's physics: bodies that move by their velocity, box colliders and the ray cast. Triggers and collisions are not detected: the host sends them.
using System;

namespace UnityEngine
{
    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public bool isKinematic;
        public bool freezeRotation;

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            // Velocity changes even when isKinematic is set; Unity ignores forces on kinematic
            // bodies.
            velocity += transform.rotation * force;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        // The nearest enabled box, placed and scaled by its transform and axis-aligned, that the ray meets within maxDistance; a box the ray starts inside is left out.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            bool found = false;
            foreach (BoxCollider box in Engine.Live<BoxCollider>())
            {
                if (!box.enabled)
                    continue;
                Vector3 center = box.transform.TransformPoint(box.center);
                Vector3 size = Vector3.Scale(box.size, box.transform.localScale);
                float near = 0f, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float offset = origin[i] - center[i], half = Math.Abs(size[i]) / 2f;
                    inside &= Math.Abs(offset) < half;
                    if (direction[i] == 0f)
                    {
                        if (Math.Abs(offset) > half)
                            near = float.MaxValue;
                        continue;
                    }
                    float t1 = (-half - offset) / direction[i], t2 = (half - offset) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far)
                    continue;
                maxDistance = near;
                found = true;
                hitInfo = new RaycastHit { collider = box, transform = box.transform, point = origin + direction * near };
            }
            return found;
        }
    }

    public struct LayerMask
    {
        static System.Collections.Generic.Dictionary<string, int> layers = new System.Collections.Generic.Dictionary<string, int> { { "Default", 0 } };

        // One number per layer name.
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets the next free number here; Unity returns -1 for a layer name
            // that is not defined.
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = layers.Count;
            return layer;
        }
    }
}
