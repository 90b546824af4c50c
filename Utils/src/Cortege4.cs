/*
 * Immutable group of four values of possibly different types; the constructor assigns all four
 * readonly fields once, and they cannot change afterwards.
 */
namespace Utils {
	public class Cortege4<TA, TB, TC, TD> {
		public readonly TA First;
		public readonly TB Second;
		public readonly TC Third;
		public readonly TD Fourth;
		public Cortege4(TA first, TB second, TC third, TD fourth) {
			this.First = first;
			this.Second = second;
			this.Third = third;
			this.Fourth = fourth;
		}
	}
}
