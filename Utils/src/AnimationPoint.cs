/*
 * Evaluates a keyframe curve by walking time/value points pair by pair; within the segment that
 * holds the requested time, the value is blended using the easing function of the later point.
 * Before the first point the result is the first point's value, and after the last point it is the
 * last point's value.
 */
using System;
using System.Collections.Generic;

namespace Utils {
	public struct AnimationPoint<T>  {
		public readonly float Time;
		public readonly T Value;
		public readonly Func<float, float> Func;
		public AnimationPoint(float time, T value) {
			this.Time = time;
			this.Value = value;
			this.Func = Helper.Trivial;
		}
		public AnimationPoint(float time, T value, Func<float, float> func) {
			this.Time = time;
			this.Value = value;
			this.Func = func;
		}
	}

	public static class AnimationPointHelper {
		static void Calc<T>(ref T value, float time, AnimationPoint<T> point1, AnimationPoint<T> point2,
		Func<float, T, T, T> interpolate) {
			// The segment is open at its start and closed at its end, so a time exactly equal to
			// point1.Time is left to the earlier segment or the initial value.
			if (time > point1.Time && time <= point2.Time) {
				float alpha = point2.Func(Helper.BackInterpolate(time, point1.Time, point2.Time));
				value = interpolate(alpha, point1.Value, point2.Value);
			}
		}

		static void Calc<T>(ref T value, float time, AnimationPoint<T> point) {
			if (time > point.Time) value = point.Value;
		}

		public static T Calc<T>(this IEnumerable<AnimationPoint<T>> point, float time, Func<float, T, T, T> interpolate) {
			T value = default(T);
			var enumerator = point.GetEnumerator();
			enumerator.MoveNext();
			var current = enumerator.Current;
			value = current.Value;
			// Each segment that contains the time overwrites the value, so with points sorted by
			// time only the matching segment decides the result.
			while (true) {
				var hasNext = enumerator.MoveNext();
				if (hasNext) {
					Calc(ref value, time, current, enumerator.Current, interpolate);
					current = enumerator.Current;
				}
				else {
					Calc(ref value, time, current);
					break;
				}
			}

			return value;
		}

		public static float Calc(this IEnumerable<AnimationPoint<float>> point, float time) =>
		Calc<float>(point, time, Helper.Interpolate);
	}
}
