/*
 * Immutable triple of values of possibly different types, each readonly field set once by the
 * constructor.
 */
namespace Utils {
	public class Cortege3<TA, TB, TC> {
		public readonly TA First;
		public readonly TB Second;
		public readonly TC Third;
		public Cortege3(TA first, TB second, TC third) {
			this.First = first;
			this.Second = second;
			this.Third = third;
		}
	}
}
