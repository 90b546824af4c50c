namespace GameLogic
{
    /// <summary>
    /// One restriction box: the group it shows (ItemTemplate null when empty) and how long it has
    /// shown it.
    /// </summary>
    public class RestrictionProgress
    {
        public ItemTemplate ItemTemplate;
        public int Group = -1;
        public float Timer;
    }
}
