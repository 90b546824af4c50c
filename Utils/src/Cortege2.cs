/*
 * Immutable pair of values of possibly different types, each set once.
 */
namespace Utils {
	public class Cortege2<TA, TB> {
		public readonly TA First;
		public readonly TB Second;
		public Cortege2(TA first, TB second) {
			this.First = first;
			this.Second = second;
		}
	}
}
