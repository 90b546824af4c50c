/*
 * Animates an angle in radians toward a target, easing the value each OnUpdate with a
 * caller-supplied function and keeping End within 0 to 2π. Each move method records Begin from
 * Current, sets End, Speed and the easing Func, resets Alpha and returns a delegate that reports
 * true once IsMoving clears. OnUpdate must run every tick: it advances History and then the
 * motion. MoveTo and MoveToWithConstTime wrap the target so the turn takes the shorter way round
 * the circle. MoveByInertia starts a delta move from a distance reported by History.
 */
namespace Utils
{
    using System;

	public class MoveableFloatCycle : IGetValue<float>
    {
        private const float Period = (float)Math.PI * 2f;
        private const float HalfPeriod = (float)Math.PI;

        public float Current { get; private set; }
        public bool IsMoving { get; private set; }

        private readonly HistoryQueue<float, MoveableFloatCycle> History;
        private float Begin;
        private float End;
        /// <summary>
        /// Alpha is progress from 0 to 1, and Speed is added to it per unit of elapse.
        /// </summary>
        private float Alpha;
        private float Speed;
        private Func<float, float> Func;

        public MoveableFloatCycle(float value)
        {
            this.Set(value);
            this.History = new HistoryQueue<float, MoveableFloatCycle>(this, new FloatVectorSpace());
        }

        public void Set(float value)
        {
            this.Current = value;
            this.Begin = value;
            this.End = value;
            this.Alpha = 0f;
            this.IsMoving = false;
        }

        public void OnUpdate(float elapse)
        {
            this.History.OnUpdate(elapse);
            if (this.IsMoving)
            {
                this.Alpha += elapse * this.Speed;
                // On reaching 1, Current snaps exactly to End, and Begin is set to End so the next
                // move starts from the landed value.
                if (this.Alpha >= 1f)
                {
                    this.Current = this.End;
                    this.IsMoving = false;
                    this.Begin = this.End;
                }
                else
                {
                    float p = this.Func(this.Alpha);
                    // With Begin 0, End 2 and an eased p of 0.25, Current becomes 0.5.
                    this.Current = this.Begin * (1 - p) + this.End * p;
                }
            }
            else
                this.Current = this.End;
        }

        /// <summary>
        /// Speed is the progress rate, so the move lasts 1/speed whatever the distance.
        /// </summary>
        public Helper.ProcessDelegate MoveToWithConstTime(float end, float speed, Func<float, float> func, MoveableProcessType processType = MoveableProcessType.StartProcess)
        {
            // SkipProcess jumps straight to the new target.
            if (processType == MoveableProcessType.SkipProcess)
            {
                Current = end;
                Begin = end;
                End = end;
                IsMoving = false;
                Func = null;
                Speed = 0f;
                Normalize();
                // The jump has already happened, so the returned delegate reports completion at
                // once.
                return (_) => true;
            }
            else
            {
                while (end - Current > HalfPeriod) end -= Period;
                while (Current - end > HalfPeriod) end += Period;
                // The wrapping above keeps end within π of Current. With Current 0.1 and end 6.0,
                // end becomes about -0.28, a short backward turn; Normalize then shifts all three
                // values up by 2π.
                this.Begin = Current;
                this.End = end;
                this.Speed = speed;
                this.Func = func;
                this.IsMoving = true;
                this.Alpha = 0f;
                this.Normalize();
                return (float elapse) => !this.IsMoving;
            }
        }

        /// <summary>
        /// Here speed is distance per unit of elapse, so it is divided by the distance to get a
        /// progress rate. Begin 1, End 3 and speed 4 give a rate of 2, so the move finishes after
        /// 0.5. A zero distance uses a rate of 10000, so the move ends on the next update.
        /// </summary>
        public Helper.ProcessDelegate MoveTo(float end, float speed, Func<float, float> func)
        {
            while (end - Current > HalfPeriod) end -= Period;
            while (Current - end > HalfPeriod) end += Period;
            this.Begin = Current;
            this.End = end;
            if (Math.Abs(Begin - End) > float.Epsilon)
                this.Speed = speed / Math.Abs(Begin - End);
            else
                this.Speed = 10000f;
            this.Func = func;
            this.IsMoving = true;
            this.Alpha = 0f;
            this.Normalize();
            return (float elapse) => !this.IsMoving;
        }

        /// <summary>
        /// The delta is not wrapped, so a delta above π turns the long way.
        /// </summary>
        public Helper.ProcessDelegate MoveWithDeltaConstTime(float delta, float speed, Func<float, float> func)
        {
            this.Begin = Current;
            this.End = Current + delta;
            this.Speed = speed;
            this.Func = func;
            this.IsMoving = true;
            this.Alpha = 0f;
            this.Normalize();
            return (float elapse) => !this.IsMoving;
        }

        /// <summary>
        /// Begin, End and Current shift together by whole periods, so the interpolated path is
        /// unchanged while End ends up between 0 and 2π.
        /// </summary>
        private void Normalize()
        {
            while (End < 0)
            {
                End += Period;
                Begin += Period;
                Current += Period;
            }
            while (End > Period)
            {
                End -= Period;
                Begin -= Period;
                Current -= Period;
            }
        }

        /// <summary>
        /// Continues the motion by the inertia distance over 1/1 time unit, eased by Helper.Slow.
        /// </summary>
        public Helper.ProcessDelegate MoveByInertia()
        {
            return this.MoveWithDeltaConstTime(this.History.GetInertiaDistance(), 1f, Helper.Slow);
        }

        public float Get()
        {
            return this.Current;
        }
    }
}
