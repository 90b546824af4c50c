/*
 * Thin wrappers over Unity scene lookup and resource loading, plus small colour and vector
 * arithmetic.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public static class RenderHelper
    {
        public static GameObject Find(string name)
        {
            // GameObject.Find returns only active objects, and null if none has the name.
            return GameObject.Find(name);
        }

        public static GameObject GetChild(GameObject parent, string name)
        {
            // A missing child makes Transform.Find return null, so reading gameObject throws.
            return parent.transform.Find(name).gameObject;
        }

        public static Material LoadMaterial(string path)
        {
            // Returns null if nothing is at the Resources path.
            return Resources.Load<Material>(path);
        }

        /// <summary>
        /// A colour from channels in 0..255.
        /// </summary>
        public static Color Color(int r, int g, int b, int a)
        {
            // Example: (255, 128, 0, 255) gives (1, about 0.502, 0, 1).
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        public static Vector3 Mult(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Color ReplaceAlpha(Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        public static Vector3 Calc(IEnumerable<AnimationPoint<Vector3>> points, float time)
        {
            // The blend is linear: weight 0 gives a, weight 1 gives b.
            return points.Calc(time, (alpha, a, b) => a * (1f - alpha) + b * alpha);
        }
    }
}
