namespace GameLogic
{
    /// <summary>
    /// Names the levels: a level's index is its episode and sublevel, as in "1.1".
    /// </summary>
    public class LevelSet
    {
    }

    /// <summary>
    /// The three restriction boxes beside the board.
    /// </summary>
    public class RestrictionSet : SetInfo1<RestrictionSet>
    {
        public RestrictionSet()
            : base(3, 0)
        {
        }
    }
}
