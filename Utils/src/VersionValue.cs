namespace Utils
{
    /// <summary>
    /// Changed compares with Equals, so null values are tracked too.
    /// </summary>
    public struct VersionValue<T>
    {
        public T PrevValue;
        public T CurrnetValue;

        public bool Inited;
        public bool Changed { get; private set; }

        public VersionValue(T value)
        {
            PrevValue = value;
            CurrnetValue = value;
            Inited = false;
            Changed = false;
        }

        public void Set(T value)
        {
            PrevValue = CurrnetValue;
            CurrnetValue = value;
            Changed = !Equals(CurrnetValue, PrevValue) || !Inited;
            Inited = true;
        }

        /// <summary>
        /// Only clears Inited, so the next Set reports Changed whatever value it gets.
        /// </summary>
        public void Reset()
        {
            Inited = false;
        }
    }
}
