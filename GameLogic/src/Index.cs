namespace GameLogic
{
    public struct Index1<T>
    {
        public readonly int Value;

        public Index1(int value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// A two-part index, such as a level's episode and sublevel.
    /// </summary>
    public struct Index2<T>
    {
        public readonly int Value1;
        public readonly int Value2;

        public Index2(int value1, int value2)
        {
            Value1 = value1;
            Value2 = value2;
        }
    }
}
