/*
 * Restarts its animation whenever it finishes while enabled. Started is true only during the
 * update in which such a restart happened.
 */
namespace Utils {
	public class LoopSimpleAnimator : SimpleAnimator {
		bool Enable;
		public bool Started { get; private set; }

		public LoopSimpleAnimator(float duration) : base(duration) {
		}

		public override void OnUpdate(float elapse) {
			base.OnUpdate(elapse);
			Started = false;
			if (!InProgress && Enable) {
				Start();
				Started = true;
			}
		}

		public void SetEnable(bool enable) {
			Enable = enable;
		}
	}
}
