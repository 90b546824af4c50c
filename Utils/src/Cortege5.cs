/*
 * Immutable group of five values of possibly different types; the constructor assigns all five
 * readonly fields once, and none of them can be reassigned after construction.
 */
namespace Utils {
	public class Cortege5<TA, TB, TC, TD, TE> {
		public readonly TA First;
		public readonly TB Second;
		public readonly TC Third;
		public readonly TD Fourth;
		public readonly TE Fifth;
		public Cortege5(TA first, TB second, TC third, TD fourth, TE fifth) {
			this.First = first;
			this.Second = second;
			this.Third = third;
			this.Fourth = fourth;
			this.Fifth = fifth;
		}
	}
}
