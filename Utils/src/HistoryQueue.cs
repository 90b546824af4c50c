/*
 * Keeps the last three samples of a value together with their frame times and estimates velocity
 * from them. The inertia end is the current value plus 0.6 times that velocity, which lets a
 * released value coast onward. OnUpdate must run every frame so the estimate reflects recent
 * motion.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utils {
	public class HistoryQueue<T, V> where V : IGetValue<T> {
		readonly V ValueGetter;
		readonly VectorSpace<T> VectorSpace;
		readonly Queue<ValueHistory<T>> History = new Queue<ValueHistory<T>>();
		public HistoryQueue(V valueGetter, VectorSpace<T> vectorSpace) {
			this.ValueGetter = valueGetter;
			VectorSpace = vectorSpace;
		}

		public void OnUpdate(float elapse) {
			History.Enqueue(new ValueHistory<T>{Elapse = elapse, Value = ValueGetter.Get()});
			// Capping the queue at three makes the velocity span about the last three frames.
			if (History.Count > 3) History.Dequeue();
		}

		T GetVelocity() {
			float count = 0;
			foreach (var valueHistory in History) {
				count += valueHistory.Elapse;
			}

			// Velocity is (current value - oldest sample) / summed elapse; zero when no time passed.
			return History.Any() && count > 0 ? VectorSpace.Div(VectorSpace.Minus(ValueGetter.Get(), History.Peek().Value), count) : VectorSpace.Zero();
		}

		public T GetInertiaDistance() =>
		VectorSpace.Mult(GetVelocity(), 0.6f);

		public T GetInertiaEnd() =>
		VectorSpace.Plus(ValueGetter.Get(), GetInertiaDistance());
	}
}
