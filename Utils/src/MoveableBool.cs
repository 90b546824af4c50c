/*
 * Pairs a boolean target with a float that moves toward 1 or 0 at configurable rates during each
 * update, clamped to [0,1]. Two version flags are refreshed after every update from whether the
 * float has settled at the target. Set changes only the target, and the float follows over later
 * updates; SkipProcess jumps the float to the target at once.
 */
namespace Utils {
	public class MoveableBool {
		const float Epsilon = 0.001f;
		public VersionBool IsZeroVersion;
		public VersionBool IsOneVersion;
		public bool ValueBool { get; private set; }
		public float ValueFloat { get; private set; }
		float SpeedIncrease = 1;
		float SpeedDecrease = 1;
		public MoveableBool(bool value) {
			ValueBool = value;
			if (value) ValueFloat = 1;
			else ValueFloat = 0;
			IsZeroVersion = new VersionBool(!value);
			IsOneVersion = new VersionBool(value);
		}

		public void SetSpeed(float speed) {
			SpeedIncrease = speed;
			SpeedDecrease = speed;
		}

		public void SetSpeed(float increase, float decrease) {
			SpeedIncrease = increase;
			SpeedDecrease = decrease;
		}

		public void Set(bool value) {
			ValueBool = value;
		}

		public void Set(bool value, MoveableProcessType processType) {
			if (processType == MoveableProcessType.SkipProcess) {
				ValueBool = value;
				// The version flags keep their old values until the next OnUpdate.
				ValueFloat = value ? 1 : 0;
			} else Set(value);
		}

		public IProcessStatus SetWithProcessStatus(bool value) {
			Set(value);
			return new MoveableBoolProcessStatus(this, value);
		}

		/// <summary>
		/// For example, at speed 2 an update with elapse 0.1 moves the float from 0 to 0.2, and
		/// five such updates reach 1.
		/// </summary>
		public void OnUpdate(float elapse) {
			if (!ValueBool) {
				ValueFloat -= elapse * SpeedDecrease;
				if (ValueFloat < 0) ValueFloat = 0;
			}

			if (ValueBool) {
				ValueFloat += elapse * SpeedIncrease;
				if (ValueFloat > 1) ValueFloat = 1;
			}

			IsZeroVersion.Set(IsZero());
			IsOneVersion.Set(IsOne());
		}

		/// <summary>
		/// Both checks require the target as well as the float, so while the target is true and the
		/// float is still near 0, IsZero is false.
		/// </summary>
		public bool IsZero() => ValueFloat < Epsilon && !ValueBool;
		public bool NoZero() => !IsZero();

		public bool IsOne() => ValueFloat > (1 - Epsilon) && ValueBool;
		public bool NoOne() => !IsOne();
	}
}
