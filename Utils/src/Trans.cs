/*
 * A 2D rigid transform made of a position and a rotation. Mult composes: it shifts by the other
 * transform's position, rotated into this frame, then adds its rotation. Div reverses that order,
 * undoing the rotation first and then shifting back, and Back applies Div to Identity.
 */
namespace Utils
{
    public struct Trans
    {
        public readonly Vec Position;
        public readonly double Rotation;

        public static Trans Identity { get { return new Trans(Vec.Zero, 0d); } }

        public Trans(Vec position, double rotation)
        {
            this.Position = position;
            this.Rotation = rotation;
        }

        public Trans Shift(Vec shift)
        {
            return new Trans(Position.Plus(shift.Rotate(Rotation)), Rotation);
        }

        public Trans Rotate(double rotation)
        {
            return new Trans(Position, Rotation + rotation);
        }

        public Trans Mult(Trans trans)
        {
            return Shift(trans.Position).Rotate(trans.Rotation);
        }

        public Trans Div(Trans trans)
        {
            var a = Rotate(-trans.Rotation);
            return a.Shift(trans.Position.Back());
        }

        /// <summary>
        /// Maps a local point into this frame by rotating it first and then translating it.
        /// </summary>
        public Vec Mult(Vec vec)
        {
            return vec.Rotate(Rotation).Plus(Position);
        }

        public Trans Back()
        {
            return Identity.Div(this);
        }
    }
}
