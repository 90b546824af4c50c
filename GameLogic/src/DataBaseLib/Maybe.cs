using System;

namespace DataBaseLib
{
    /// <summary>
    /// A value or nothing. A wrapped null still counts as a value.
    /// </summary>
    public struct Maybe<T>
    {
        private readonly T JustValue;

        public bool IsJust { get; }

        public Maybe(T value)
        {
            JustValue = value;
            IsJust = true;
        }

        public static Maybe<T> Nothing()
        {
            return default(Maybe<T>);
        }

        public T Value
        {
            get
            {
                if (!IsJust)
                    throw new InvalidOperationException("Maybe holds nothing");
                return JustValue;
            }
        }
    }
}
