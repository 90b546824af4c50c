/*
 * Builds generic vector arithmetic from three abstract primitives, Zero, Plus and Mult, and
 * derives subtraction, division and negation from them. VecVectorSpace supplies those primitives
 * by delegating to Vec.
 */
namespace Utils
{
    public abstract class VectorSpace<T>
    {
        public abstract T Zero();
        public abstract T Plus(T value1, T value2);
        public abstract T Mult(T value1, float a);

        public T Minus(T value1, T value2)
        {
            return Plus(value1, Inverse(value2));
        }
        /// <summary>
        /// An a of 0 scales by 1f/0, which is infinity.
        /// </summary>
        public T Div(T value, float a)
        {
            return Mult(value, 1f / a);
        }
        
        public T Inverse(T value)
        {
            return Mult(value, -1);
        }
    }

    public class VecVectorSpace : VectorSpace<Vec>
    {
        public override Vec Zero() { return Vec.Zero; }
        public override Vec Plus(Vec value1, Vec value2) { return value1.Plus(value2); }
        public override Vec Mult(Vec value1, float a) { return value1.Mult(a); }
    }
}
