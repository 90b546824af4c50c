/*
 * Tracks a boolean across Set calls, keeping the previous and current values so callers can detect
 * rising and falling edges.
 */
namespace Utils
{
    public struct VersionBool
    {
        public bool PrevValue;
        public bool CurrentValue;
        public bool Inited;

        public bool Changed { get; private set; }

        public VersionBool(bool value)
        {
            Inited = false;
            PrevValue = value;
            CurrentValue = value;
            Changed = false;
        }

        public void Set(bool value)
        {
            PrevValue = CurrentValue;
            CurrentValue = value;
            // The first Set after construction always reports Changed, even when the value matches
            // the constructor's.
            Changed = CurrentValue != PrevValue || !Inited;
            Inited = true;
        }

        /// <summary>
        /// After construction PrevValue equals CurrentValue, so a first Set(true) on an instance
        /// built with true reports Changed but no edge.
        /// </summary>
        public bool BecomeTrue()
        {
            return CurrentValue && !PrevValue && Changed;
        }

        public bool BecomeFalse()
        {
            return !CurrentValue && PrevValue && Changed;
        }
    }
}
