// Stand-in for the Unity engine's physics, kept plain: a Rigidbody moves by its velocity (no
// gravity, no collision response), colliders are axis-aligned boxes, and a new overlap sends
// OnTriggerEnter or OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody : Component
    {
        // The engine's default cap on angular speed, in radians per second.
        const float maxAngularVelocity = 7f;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool freezeRotation;

        // Acceleration ignores mass: the change is the amount times one physics step.
        public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += transform.rotation * force * Physics.step;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Physics.step;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box follows the object's position only. Unlike the engine, rotation and scale never
        /// turn or stretch it.
        /// </summary>
        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;

        internal bool Overlaps(BoxCollider other)
        {
            for (int i = 0; i < 3; i++)
                if (min[i] >= other.max[i] || other.min[i] >= max[i])
                    return false;
            return true;
        }

        // Distance along a unit direction to where the ray enters the box (0 from inside).
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-6f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                        near = float.MaxValue;
                    continue;
                }
                float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            distance = near;
            return near <= far;
        }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Transform transform { get; internal set; }
        public GameObject gameObject => transform.gameObject;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        internal const float step = 0.02f;
        internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        // The nearest box on a layer of the mask within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            Vector3 unit = direction.normalized;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
                if ((layerMask & (1 << box.gameObject.layer)) != 0 && box.Hit(origin, unit, out float distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.transform = box.transform;
                }
            return hitInfo.transform != null;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                if (!body.isKinematic)
                    body.transform.position += body.velocity * deltaTime;
            BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
            Rigidbody[] bodies = boxes.Select(box => box.GetComponent<Rigidbody>()).ToArray();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (bodies[i] == null && bodies[j] == null)
                        continue;
                    if (!a.Overlaps(b))
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                        Touch(a, b, bodies[i], bodies[j]);
                }
        }

        static void Touch(BoxCollider a, BoxCollider b, Rigidbody bodyA, Rigidbody bodyB)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                return;
            }
            Vector3 relative = (bodyA ? bodyA.velocity : Vector3.zero) - (bodyB ? bodyB.velocity : Vector3.zero);
            a.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = relative, transform = b.transform }, SendMessageOptions.DontRequireReceiver);
            b.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = -relative, transform = a.transform }, SendMessageOptions.DontRequireReceiver);
        }
    }

    public struct LayerMask
    {
        // The layers the project names have fixed numbers.
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["Vehicle"] = 8, ["TrafficCar"] = 9 };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : -1;
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public class WheelCollider : Component
    {
        public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };
    }
}
