/*
 * Tracks a float clamped to 0..1 that snaps to 0 or 1 within 0.01 of either end. Changed is set on
 * the first Set and whenever the value differs by more than 0.01 from the last changed value, so
 * slow drift accumulates until it crosses that threshold.
 */
namespace Utils {
	public struct VersionFloat01 {
		const float Epsilon = 0.01f;
		public float PrevValue;
		public float CurrentValue;
		public bool Inited;
		public bool Changed { get; private set; }
		public VersionFloat01(float value) {
			PrevValue = value;
			this.CurrentValue = value;
			Inited = false;
			Changed = false;
		}

		public void Set(float value) {
			if (value > 1 - Epsilon) value = 1;
			if (value < Epsilon) value = 0;
			var dif = value - PrevValue;
			Changed = dif<-Epsilon || dif>Epsilon || !Inited;
			Inited = true;
			if (Changed) PrevValue = value;
			this.CurrentValue = value;
		}
	}
}
