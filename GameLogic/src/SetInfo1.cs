using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// A numbered set of Count indices from Start; T names the set so indices of different sets
    /// cannot be mixed.
    /// </summary>
    public class SetInfo1<T>
    {
        public readonly int Count;
        public readonly int Start;

        public SetInfo1(int count, int start)
        {
            Count = count;
            Start = start;
        }

        public IEnumerable<Index1<T>> TraverseIndex()
        {
            for (var i = 0; i < Count; i++)
                yield return new Index1<T>(Start + i);
        }
    }
}
