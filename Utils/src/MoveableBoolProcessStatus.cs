/*
 * Reports ended once the watched MoveableBool has settled at the value it was given: fully one for
 * true, fully zero for false.
 */
namespace Utils {
	public class MoveableBoolProcessStatus : IProcessStatus {
		readonly MoveableBool MoveableBool;
		readonly bool Value;
		public bool Ended => Value ? MoveableBool.IsOne() : MoveableBool.IsZero();
		public MoveableBoolProcessStatus(MoveableBool moveableBool, bool value) {
			MoveableBool = moveableBool;
			Value = value;
		}
	}
}
