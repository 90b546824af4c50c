/*
 * Supplies float arithmetic (zero, addition and scaling) to code written against the generic
 * VectorSpace.
 */
namespace Utils {
	public class FloatVectorSpace : VectorSpace<float> {
		public override float Zero() => 0;
		public override float Plus(float value1, float value2) => value1 + value2;

		public override float Mult(float value1, float alpha) =>
		value1 * alpha;
	}
}
