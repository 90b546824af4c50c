/*
 * Keeps the previous and current value of any type across Set calls and flags whether the latest
 * Set altered it.
 */
namespace Utils
{
    /// <summary>
    /// Changed compares with Equals, so null values are tracked too.
    /// </summary>
    public struct VersionValue<T>
    {
        public T PrevValue;
        public T CurrentValue;

        public bool Inited;
        public bool Changed { get; private set; }

        public VersionValue(T value)
        {
            PrevValue = value;
            CurrentValue = value;
            Inited = false;
            Changed = false;
        }

        public void Set(T value)
        {
            PrevValue = CurrentValue;
            CurrentValue = value;
            Changed = !Equals(CurrentValue, PrevValue) || !Inited;
            Inited = true;
        }

        /// <summary>
        /// Only Inited is cleared, so both stored values are kept and the next Set reports Changed
        /// even if the value is the same.
        /// </summary>
        public void Reset()
        {
            Inited = false;
        }
    }
}
