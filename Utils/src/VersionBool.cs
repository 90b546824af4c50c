namespace Utils
{
    /// <summary>
    /// Changed holds true after the first Set even when the value is the same as at construction.
    /// </summary>
    public struct VersionBool
    {
        public bool PrevValue;
        public bool CurrnetValue;
        public bool Inited;

        public bool Changed { get; private set; }

        public VersionBool(bool value)
        {
            Inited = false;
            PrevValue = value;
            CurrnetValue = value;
            Changed = false;
        }

        public void Set(bool value)
        {
            PrevValue = CurrnetValue;
            CurrnetValue = value;
            Changed = CurrnetValue != PrevValue || !Inited;
            Inited = true;
        }

        /// <summary>
        /// Reports a rising edge only for the latest Set; a repeated Set with true clears it.
        /// </summary>
        public bool BecomeTrue()
        {
            return CurrnetValue && !PrevValue && Changed;
        }

        public bool BecomeFalse()
        {
            return !CurrnetValue && PrevValue && Changed;
        }
    }
}
