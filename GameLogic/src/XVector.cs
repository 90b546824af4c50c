/*
 * Space-tagged vector structs: the type argument marks which space a value belongs to, so points
 * and deltas of different spaces cannot be combined. A point minus a point of the same space gives
 * a delta, and a three-dimensional point plus a delta gives a point. Each converts to a Unity
 * vector for use with the engine.
 */
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// A point of the space T; points and deltas of one space add and subtract, points of
    /// different spaces do not.
    /// </summary>
    public struct XVector2<T>
    {
        public float X;
        public float Y;

        public XVector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Vector2 Vector2 { get { return new Vector2(X, Y); } }

        /// <summary>
        /// The only 2D operator; no operator adds a delta to a 2D point.
        /// </summary>
        public static XVectorDelta2<T> operator -(XVector2<T> a, XVector2<T> b)
        {
            return new XVectorDelta2<T>(a.X - b.X, a.Y - b.Y);
        }
    }

    public struct XVectorDelta2<T>
    {
        public float X;
        public float Y;

        public XVectorDelta2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Vector2 Vector2 { get { return new Vector2(X, Y); } }
    }

    public struct XVector3<T>
    {
        public float X;
        public float Y;
        public float Z;

        public XVector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public XVector3(Vector3 vector)
            : this(vector.x, vector.y, vector.z)
        {
        }

        public Vector3 Vector3 { get { return new Vector3(X, Y, Z); } }

        /// <summary>
        /// E.g. (3,4,0) minus (1,1,0) gives the delta (2,3,0); adding that delta to (1,1,0) with
        /// the operator below returns (3,4,0).
        /// </summary>
        public static XVectorDelta3<T> operator -(XVector3<T> a, XVector3<T> b)
        {
            return new XVectorDelta3<T>(a.Vector3 - b.Vector3);
        }

        public static XVector3<T> operator +(XVector3<T> a, XVectorDelta3<T> b)
        {
            return new XVector3<T>(a.Vector3 + b.Vector3);
        }
    }

    public struct XVectorDelta3<T>
    {
        public float X;
        public float Y;
        public float Z;

        public XVectorDelta3(Vector3 vector)
        {
            X = vector.x;
            Y = vector.y;
            Z = vector.z;
        }

        public Vector3 Vector3 { get { return new Vector3(X, Y, Z); } }
    }
}
