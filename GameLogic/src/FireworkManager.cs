/*
 * Spawns one particle object at each of three fixed spots under a parent, at a chosen depth. Also
 * builds trail objects that use a shared material.
 */
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// Plays a few fireworks over the board at a fixed depth.
    /// </summary>
    public class FireworkManager
    {
        /// <summary>
        /// Only x and y are read from these points; the depth comes from Z when each firework is
        /// placed.
        /// </summary>
        private static readonly Vector3[] PositionList = { new Vector3(-600f, 200f), new Vector3(0f, 350f), new Vector3(600f, 200f) };

        private readonly GameObject Parent;
        private readonly int Z;

        public FireworkManager(GameObject parent, int z)
        {
            Parent = parent;
            Z = z;
        }

        public void Start()
        {
            foreach (var position in PositionList)
            {
                var firework = new GameObject("Firework");
                firework.transform.parent = Parent.transform;
                firework.transform.localPosition = new Vector3(position.x, position.y, Z);
                // The particle system is added with its default settings and played at once.
                firework.AddComponent<ParticleSystem>().Play();
            }
        }
    }

    public static class F3DHelper
    {
        /// <summary>
        /// An object that draws a trail behind it.
        /// </summary>
        public static GameObject CreateTrail()
        {
            var gameObject = new GameObject("Trail");
            // The material is loaded from HogGameplay/Trail each time a trail is made.
            gameObject.AddComponent<TrailRenderer>().sharedMaterial = RenderHelper.LoadMaterial("HogGameplay/Trail");
            return gameObject;
        }
    }
}
