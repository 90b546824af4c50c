/*
 * A float that eases from its current value toward a target over successive OnUpdate calls,
 * clamped to MinValue and MaxValue. Alpha rises from 0 to 1, passes through the easing function,
 * and blends Begin and End. MoveTo scales the rate by distance, so the move runs at constant
 * speed; MoveToWithConstTime uses the rate directly, so the move lasts 1/speed whatever the
 * distance. A history of recent values lets MoveByInertia continue a motion.
 */
using System;

namespace Utils {
	public class MoveableFloat : IGetValue<float> {
		readonly HistoryQueue<float, MoveableFloat> History;
		public float Current { get; private set; }
		float Begin;
		float End;
		public float Alpha;
		float Speed;
		Func<float, float> Func;
		public bool IsMoving => MoveableStatus.IsMoving;
		readonly MoveableStatus MoveableStatus = new MoveableStatus();
		public float MaxValue = float.MaxValue;
		public float MinValue = float.MinValue;
		public MoveableFloat(float value) {
			// Set runs before History is created; this works because Set does not touch History.
			Set(value);
			History = new HistoryQueue<float, MoveableFloat>(this, new FloatVectorSpace());
		}

		public void Set(float value) {
			if (value > MaxValue) value = MaxValue;
			if (value < MinValue) value = MinValue;
			Current = value;
			Begin = value;
			End = value;
			Alpha = 0;
			MoveableStatus.Stop();
		}

		public void OnUpdate(float elapse) {
			History.OnUpdate(elapse);
			if (IsMoving) {
				Alpha += elapse * Speed;
				if (Alpha >= 1) {
					Current = End;
					MoveableStatus.Stop();
					Begin = End;
				} else {
					var alpha = Func(Alpha);
					Current = Begin * (1 - alpha) + End * alpha;
				}
			} else {
				Current = End;
			}

			// Clamping goes through Set, which also stops any move in progress.
			if (Current > MaxValue) Set(MaxValue);
			if (Current < MinValue) Set(MinValue);
		}

		public Helper.ProcessDelegate MoveTo(float end, float speed, Func<float, float> func) {
			Begin = Current;
			End = end;
			// For example, moving from 0 to 10 at speed 5 gives a rate of 0.5, so the move lasts 2
			// time units. A zero distance uses a very large rate, so the move ends on the next
			// update.
			if (Math.Abs(Begin - End) > float.Epsilon) Speed = speed / Math.Abs(Begin - End);
			else Speed = 10000;
			Func = func;
			MoveableStatus.Start(null);
			Alpha = 0;
			return elapse => !IsMoving;
		}

		public ProcessStatus MoveToWithConstTime(float end, float speed, Func<float, float> func,
		MoveableProcessType processType = MoveableProcessType.StartProcess) {

			if (processType==MoveableProcessType.SkipProcess){
				Current = end;
				Begin = end;
				End = end;
				Speed = 0;
				Func = null;
				MoveableStatus.Stop();
				// SkipProcess jumps straight to the end without clamping until the next update,
				// and returns null instead of a status.
				return null;
			}

			Begin = Current;
			End = end;
			Speed = speed;
			Func = func;
			var processStatus =new ProcessStatus();
			MoveableStatus.Start(processStatus);
			Alpha = 0;
			return processStatus;
		}

		/// <summary>
		/// Coasts to the current value plus 0.6 times the recent velocity, over one time unit.
		/// </summary>
		public ProcessStatus MoveByInertia()=> MoveToWithConstTime(History.GetInertiaEnd(), 1, Helper.Slow, MoveableProcessType.StartProcess);

		public float Get() => Current;
		public float GetAlpha()=>Alpha;
	}
}
