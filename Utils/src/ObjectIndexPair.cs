/*
 * Pairs a value with an integer index; IsFirst is true only when the index is zero.
 */
namespace Utils
{
    public struct ObjectIndexPair<TA>
    {
        public readonly TA Object;
        public readonly int Index;

        public bool IsFirst { get { return Index == 0; } }

        public ObjectIndexPair(TA obj, int index)
        {
            Object = obj;
            Index = index;
        }
    }
}
