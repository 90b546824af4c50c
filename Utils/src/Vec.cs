/*
 * Provides 2D double-precision vector math: component arithmetic, dot and perpendicular products,
 * length and normalization, rotation by an angle in radians, and linear interpolation.
 */
using System;

namespace Utils
{
    /// <summary>
    /// Value type, so every method works on a copy; only LightCorrect changes the instance it is
    /// called on.
    /// </summary>
    public struct Vec : IGetValue<Vec>
    {
        public double X;
        public double Y;

        public static Vec Zero
        {
            get { return new Vec(0, 0); }
        }

        public Vec(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Vec Get() { return this; }

        public Vec Plus(Vec vec)
        {
            return new Vec(X + vec.X, Y + vec.Y);
        }

        public Vec Minus(Vec vec)
        {
            return new Vec(X - vec.X, Y - vec.Y);
        }

        public Vec Mult(double a)
        {
            return new Vec(X * a, Y * a);
        }

        public Vec Scale(Vec vec)
        {
            return new Vec(vec.X * X, vec.Y * Y);
        }

        /// <summary>
        /// Divides the argument by this vector per component, e.g. (2,4).ScaleBack((6,8)) gives
        /// (3,2); a zero component here yields infinity or NaN.
        /// </summary>
        public Vec ScaleBack(Vec vec)
        {
            return new Vec(vec.X / X, vec.Y / Y);
        }

        /// <summary>
        /// Sets both magnitudes to their mean and keeps the signs, e.g. (3,-1) becomes (2,-2); a
        /// zero component stays zero because Math.Sign(0) is 0.
        /// </summary>
        public void LightCorrect()
        {
            var normVal = (Math.Abs(X) + Math.Abs(Y)) / 2;
            X = normVal * Math.Sign(X);
            Y = normVal * Math.Sign(Y);
        }

        public double Dot(Vec vec)
        {
            return X * vec.X + Y * vec.Y;
        }

        /// <summary>
        /// Turns by -90 degrees: (1,0) becomes (0,-1).
        /// </summary>
        public Vec Perp()
        {
            return new Vec(Y, -X);
        }

        public double LengthSquare()
        {
            return X * X + Y * Y;
        }

        public double Length()
        {
            return Math.Sqrt(LengthSquare());
        }

        /// <summary>
        /// A zero vector gives 1/0, which is infinity, and 0 times infinity makes both components
        /// NaN.
        /// </summary>
        public Vec NormVec()
        {
            return Mult(1 / Length());
        }

        /// <summary>
        /// Equals Rotate applied to (1,0); GetAxisY likewise equals Rotate applied to (0,1).
        /// </summary>
        public static Vec GetAxisX(double rotation)
        {
            return new Vec(Math.Cos(rotation), Math.Sin(rotation));
        }

        public static Vec GetAxisY(double rotation)
        {
            return new Vec(-Math.Sin(rotation), Math.Cos(rotation));
        }

        public Vec Rotate(double rotation)
        {
            var sin = Math.Sin(rotation);
            var cos = Math.Cos(rotation);
            return new Vec(X * cos - Y * sin, X * sin + Y * cos);
        }

        public Vec Back()
        {
            return new Vec(-X, -Y);
        }

        /// <summary>
        /// Alpha 0 returns this and 1 returns p; (0,0) toward (10,2) at 0.25 gives (2.5,0.5).
        /// </summary>
        public Vec Interp(Vec p, float alpha)
        {
            return Mult(1f - alpha).Plus(p.Mult(alpha));
        }
    }
}
