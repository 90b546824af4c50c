/*
 * Eases a Vec toward a target read through IGetValue<Vec>, so the target is re-read every update
 * and may move during the glide. Move calls set Begin from Current, reset Alpha and return a
 * delegate that reports completion. OnUpdate advances History, then the motion.
 */
namespace Utils
{
    using System;

    public class MoveableVec : IGetValue<Vec>
    {
        public Vec Current { get; private set; }
        public IGetValue<Vec> End { get; private set; }
        public bool IsMoving { get; private set; }

        private readonly HistoryQueue<Vec, MoveableVec> History;
        private IGetValue<Vec> Begin;
        private float Alpha;
        private float Speed;
        private Func<float, float> Func;

        public MoveableVec(IGetValue<Vec> value)
        {
            this.Set(value);
            this.History = new HistoryQueue<Vec, MoveableVec>(this, new VecVectorSpace());
        }

        public void Set(IGetValue<Vec> value)
        {
            this.Current = value.Get();
            this.Begin = value;
            this.End = value;
            this.Alpha = 0f;
            this.IsMoving = false;
        }

        public Vec Get()
        {
            return this.Current;
        }

        public void OnUpdate(float elapse)
        {
            this.History.OnUpdate(elapse);
            if (this.IsMoving)
            {
                this.Alpha += elapse * this.Speed;
                if (this.Alpha >= 1f)
                {
                    // A finished move keeps following End, because the non-moving branch also
                    // re-reads it every update.
                    this.Current = this.End.Get();
                    this.IsMoving = false;
                    this.Begin = this.End;
                }
                else
                {
                    float p = this.Func(this.Alpha);
                    // Both ends are read again on every tick, and Interp blends them by the eased
                    // weight p.
                    this.Current = this.Begin.Get().Interp(this.End.Get(), p);
                }
            }
            else
                this.Current = this.End.Get();
        }

        /// <summary>
        /// Speed is the progress rate, so the move lasts 1/speed whatever the distance.
        /// </summary>
        public Helper.ProcessDelegate MoveToWithConstTime(IGetValue<Vec> end, float speed, Func<float, float> func)
        {
            this.Begin = this.Current;
            this.End = end;
            this.Speed = speed;
            this.Func = func;
            this.IsMoving = true;
            this.Alpha = 0f;
            return (float elapse) => !this.IsMoving;
        }

        public Helper.ProcessDelegate MoveByInertia()
        {
            // Moves to the end point that History derives from recent motion, over 1/1 time unit
            // with Helper.Slow easing.
            return this.MoveToWithConstTime(this.History.GetInertiaEnd(), 1f, Helper.Slow);
        }
    }
}
