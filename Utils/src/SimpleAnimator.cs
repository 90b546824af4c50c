/*
 * Counts elapsed time up to a duration and exposes the fraction done as Progress. The constructor
 * does not start it; Start does. OnUpdate adds elapse, clamps Time at Duration and raises Finished
 * on the update that passes it.
 */
namespace Utils
{
    public class SimpleAnimator
    {
        private float Duration;
        private bool InProcessValue;
        private float Time;

        /// <summary>
        /// A zero Duration makes this NaN at time zero.
        /// </summary>
        public float Progress { get { return Time / Duration; } }

        public bool InProgress { get; private set; }
        public bool Finished { get; private set; }

        public SimpleAnimator(float duration)
        {
            this.Duration = duration;
            InProcessValue = false;
        }

        public void Start(float duration)
        {
            Duration = duration;
            Time = 0;
            InProcessValue = true;
            InProgress = true;
        }

        public void Start()
        {
            Time = 0;
            InProcessValue = true;
            InProgress = true;
        }

        public void Stop()
        {
            Time = 0;
            InProcessValue = false;
            InProgress = false;
        }

        public virtual void OnUpdate(float elapse)
        {
            // Finished is cleared at the top of every update, so it stays true for one update
            // only.
            Finished = false;
            if (InProcessValue)
            {
                Time += elapse;
                if (Time > Duration)
                {
                    InProcessValue = false;
                    Time = Duration;
                    Finished = true;
                }

                // InProgress stays true on the finishing update and clears on the next OnUpdate.
                InProgress = true;
            }
            else
                InProgress = false;
        }
    }
}
