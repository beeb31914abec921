// Stand-in for Unity's physics: raycasts against axis-aligned box colliders, and a step that moves
// rigidbodies under gravity, stops them on solid colliders and sends the touch messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> s_Touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Tests every layer, unlike Unity, whose default mask leaves out the Ignore Raycast
            // layer.
            return Raycast(ray, out hitInfo, Mathf.Infinity, ~0);
        }

        // The nearest collider in front of the origin whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var box in Colliders())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 min = box.Min, max = box.Max, normal = Vector3.zero;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float origin = ray.origin[i], direction = ray.direction[i];
                    if (Math.Abs(direction) < 1e-7f)
                    {
                        if (origin < min[i] || origin > max[i]) exit = -1;
                        continue;
                    }
                    float near = Math.Min((min[i] - origin) / direction, (max[i] - origin) / direction);
                    float far = Math.Max((min[i] - origin) / direction, (max[i] - origin) / direction);
                    if (near > enter)
                    {
                        enter = near;
                        normal = Vector3.zero;
                        normal[i] = direction > 0 ? -1 : 1;
                    }
                    exit = Math.Min(exit, far);
                }
                if (enter < 0 || enter > exit || enter > maxDistance) continue;
                maxDistance = enter;
                found = true;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, normal = normal, transform = box.transform };
            }
            return found;
        }

        internal static void Step(float dt)
        {
            List<BoxCollider> boxes = Colliders();
            foreach (var go in ActiveObjects())
            {
                var body = go.GetComponent<Rigidbody>();
                if (!body) continue;
                Vector3 velocity = body.velocity + new Vector3(0, -9.81f * dt, 0) + body.m_Force * (dt / body.mass);
                body.m_Force = Vector3.zero;
                var own = go.GetComponent<BoxCollider>();
                // Moves axis by axis; a solid collider without a Rigidbody stops that axis.
                for (int i = 0; i < 3; i++)
                {
                    Vector3 position = go.transform.position;
                    position[i] += velocity[i] * dt;
                    go.transform.position = position;
                    if (!own || own.isTrigger) continue;
                    foreach (var solid in boxes)
                    {
                        if (solid.isTrigger || solid.GetComponent<Rigidbody>() || !Overlap(own, solid, -1e-4f)) continue;
                        position[i] += velocity[i] > 0 ? solid.Min[i] - own.Max[i] : solid.Max[i] - own.Min[i];
                        go.transform.position = position;
                        velocity[i] = 0;
                    }
                }
                body.velocity = velocity;
            }

            // Colliders that first touch, or touch again after parting, get the enter messages.
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            // Only the enter messages are ever sent: pairs that keep touching or part get no
            // OnCollisionStay, OnCollisionExit, OnTriggerStay or OnTriggerExit, unlike Unity.
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>() || !Overlap(a, b, 1e-3f)) continue;
                    touching.Add((a, b));
                    if (s_Touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.Message(a.gameObject, "OnTriggerEnter", b);
                        Engine.Message(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Engine.Message(a.gameObject, "OnCollisionEnter", new Collision(b));
                        Engine.Message(b.gameObject, "OnCollisionEnter", new Collision(a));
                    }
                }
            s_Touching = touching;
        }

        static List<GameObject> ActiveObjects()
        {
            return Engine.s_Objects.FindAll(go => go.activeInHierarchy);
        }

        static List<BoxCollider> Colliders()
        {
            var boxes = new List<BoxCollider>();
            foreach (var go in ActiveObjects())
                foreach (var c in go.m_Components)
                    if (c is BoxCollider box) boxes.Add(box);
            return boxes;
        }

        // Overlapping by more than -margin on every axis.
        static bool Overlap(BoxCollider a, BoxCollider b, float margin)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            for (int i = 0; i < 3; i++)
                if (aMin[i] >= bMax[i] + margin || bMin[i] >= aMax[i] + margin) return false;
            return true;
        }
    }
}
