using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// A space whose points can be taken to and from global (world) space.
    /// </summary>
    public interface ILinearSpace3
    {
        Vector3 ToGlobal(Vector3 point);
        Vector3 FromGlobal(Vector3 point);
    }

    /// <summary>
    /// The world itself.
    /// </summary>
    public class GlobalLinearSpace3 : ILinearSpace3
    {
        public Vector3 ToGlobal(Vector3 point)
        {
            return point;
        }

        public Vector3 FromGlobal(Vector3 point)
        {
            return point;
        }
    }

    /// <summary>
    /// The local space of the play-area root.
    /// </summary>
    public class HogCenterLinearSpace3 : ILinearSpace3
    {
        private readonly GameObject GameObject;

        public HogCenterLinearSpace3(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        public Vector3 ToGlobal(Vector3 point)
        {
            return GameObject.transform.TransformPoint(point);
        }

        public Vector3 FromGlobal(Vector3 point)
        {
            return GameObject.transform.InverseTransformPoint(point);
        }
    }

    /// <summary>
    /// Maps points of one space into another through global space.
    /// </summary>
    public class BilinearMap3<TFrom, TTo> where TFrom : ILinearSpace3 where TTo : ILinearSpace3
    {
        private readonly TFrom From;
        private readonly TTo To;

        public BilinearMap3(TFrom from, TTo to)
        {
            From = from;
            To = to;
        }

        public XVector3<TTo> Map(XVector3<TFrom> vector)
        {
            return new XVector3<TTo>(To.FromGlobal(From.ToGlobal(vector.Vector3)));
        }
    }

    /// <summary>
    /// Screen pixels, origin bottom left.
    /// </summary>
    public class RealScreenSpace
    {
    }

    /// <summary>
    /// The screen scaled to a height of 1080.
    /// </summary>
    public class VirtualScreenSpace
    {
    }
}
