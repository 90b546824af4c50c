/*
 * Holds shared instances of the marker types RestrictionSet and GlobalLinearSpace3. It splits a
 * two-part level index into one-part indices: the episode from its first value and the sublevel
 * from its second.
 */
namespace GameLogic
{
    public static class SetInfoHelper
    {
        public static readonly RestrictionSet RestrictionSet = new RestrictionSet();

        public static readonly GlobalLinearSpace3 GlobalLinearSpace3 = new GlobalLinearSpace3();

        public static Index1<LevelSet> GetEpisodeIndex(Index2<LevelSet> levelIndex)
        {
            return new Index1<LevelSet>(levelIndex.Value1);
        }

        public static Index1<LevelSet> GetSublevelIndex(Index2<LevelSet> levelIndex)
        {
            return new Index1<LevelSet>(levelIndex.Value2);
        }
    }
}
