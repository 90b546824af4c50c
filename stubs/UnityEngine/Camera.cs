// Stand-in for the Unity engine: the screen, an orthographic camera of size 5 centred on its
// object's x and y, whose rays start at z -1000 and run along +z, and raycasts against the unit
// quads of the colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector2 textureCoord;
    }

    public class Camera : Behaviour
    {
        private const float RayStartZ = -1000f;

        public float orthographicSize = 5f;

        private float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * UnitsPerPixel, centre.y + (position.y - Screen.height / 2f) * UnitsPerPixel, RayStartZ + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var centre = transform.position;
            return new Vector3((position.x - centre.x) / UnitsPerPixel + Screen.width / 2f, (position.y - centre.y) / UnitsPerPixel + Screen.height / 2f, position.z - RayStartZ);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Every hit of the ray on the active colliders of the layers in the mask; each collider is
        /// its object's quad from -0.5 to 0.5 in local x and y at local z 0.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var gameObject in GameObject.All.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
            {
                var collider = gameObject.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
                if (collider == null)
                    continue;
                var transform = gameObject.transform;
                var origin = transform.InverseTransformPoint(ray.origin);
                var direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
                if (Math.Abs(direction.z) < 1e-9f)
                    continue;
                var local = origin + direction * (-origin.z / direction.z);
                if (Math.Abs(local.x) > 0.5f || Math.Abs(local.y) > 0.5f)
                    continue;
                var distance = Vector3Dot(transform.TransformPoint(local) - ray.origin, ray.direction);
                if (distance >= 0f && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = collider, distance = distance, textureCoord = new Vector2(local.x + 0.5f, local.y + 0.5f) });
            }
            return hits.ToArray();
        }

        private static float Vector3Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }
    }
}
