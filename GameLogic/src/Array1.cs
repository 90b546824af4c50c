/*
 * Stores one value per index of a set in a plain array sized to the set's Count. A set index
 * becomes an array slot by subtracting the set's Start.
 */
using System.Collections;
using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// One value per index of a set.
    /// </summary>
    public class Array1<TSet, TValue> : IEnumerable<TValue> where TSet : SetInfo1<TSet>
    {
        private readonly TSet Set;
        private readonly TValue[] Values;

        public Array1(TSet set)
        {
            Set = set;
            Values = new TValue[set.Count];
        }

        public TValue this[Index1<TSet> index]
        {
            // Example: in a set starting at 10 with Count 3, index 11 maps to slot 1. An index
            // outside 10..12 throws.
            get { return Values[index.Value - Set.Start]; }
            set { Values[index.Value - Set.Start] = value; }
        }

        public IEnumerable<Index1<TSet>> TraverseIndex()
        {
            return Set.TraverseIndex();
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return ((IEnumerable<TValue>)Values).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
