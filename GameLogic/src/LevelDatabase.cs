/*
 * Builds the level list from a config whose keys each hold one string per level, and looks levels
 * up by their episode.sublevel index. Parsing goes level by level: the number of Level values sets
 * how many levels exist, and every other key is read at the same position. Next-level lookup
 * follows list order and wraps around.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The levels in play order; the i-th value of every key belongs to level i.
    /// </summary>
    public class LevelDatabase
    {
        public readonly List<HogStartSettings> LevelList;

        public LevelDatabase(Config config)
        {
            // Each key read in Parse needs at least as many values as Level, or the indexing
            // throws.
            LevelList = config.Dictionary["Level"].Select((_, i) => Parse(config.Dictionary, i)).ToList();
        }

        private static HogStartSettings Parse(Dictionary<string, List<string>> dictionary, int i)
        {
            string Get(string key) => dictionary[key][i];
            int GetInt(string key) => int.Parse(Get(key), CultureInfo.InvariantCulture);
            float GetFloat(string key) => float.Parse(Get(key), CultureInfo.InvariantCulture);
            // Enum names must match the config text exactly; an unknown name throws.
            T GetEnum<T>(string key) where T : struct => Enum.Parse<T>(Get(key));
            // An empty cell gives Nothing; any other text must be a ParamVariant name.
            Maybe<ParamVariant> GetMaybe(string key) => Get(key).Length == 0 ? Maybe<ParamVariant>.Nothing() : GetEnum<ParamVariant>(key).ToJust();
            // UsedAtlasList holds space-separated atlas numbers, and repeated spaces are skipped,
            // so "0  2" gives [0, 2] and an empty cell gives an empty list.
            return new HogStartSettings(ParseLevelIndex(Get("Level")), GetInt("ItemGroupCount"), GetEnum<ParamVariant>("SetHogMode"),
                GetEnum<SplitHogMode>("SplitHogMode"), GetEnum<ColorHogMode>("ColorHogMode"), GetMaybe("SameColorRepeat"), GetEnum<SizeHogMode>("SizeHogMode"), GetMaybe("SameSizeRepeat"),
                GetEnum<AlphaHogMode>("AlphaHogMode"), GetEnum<RotationHogMode>("RotationHogMode"), GetEnum<PositionHogMode>("PositionHogMode"), GetEnum<RestrictionHogMode>("RestrictionHogMode"),
                GetEnum<ActionHogMode>("ActionHogMode"), GetEnum<BlockerHogMode>("BlockerHogMode"), GetEnum<ShuffleHogMode>("ShuffleHogMode"), GetEnum<BonusHogMode>("BonusHogMode"), GetEnum<BubbleHogMode>("BubbleHogMode"),
                GetInt("TotalRepeat"), GetInt("MatchTimeS"), GetInt("RestrictionTimerS"), Get("UsedAtlasList").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList(),
                GetInt("BananaModeIndex"), GetInt("TotalObjectCount"), GetInt("SizeHogModeVariant"), GetFloat("BubbleHogModeSpeed"), GetInt("ActionHogModeWasteCount"), GetFloat("ItemScale"), GetEnum<MirrorHogMode>("MirrorHogMode"));
        }

        /// <summary>
        /// "1.2" is episode 1, sublevel 2.
        /// </summary>
        public static Index2<LevelSet> ParseLevelIndex(string text)
        {
            // Parts after the second are ignored, so "1.2.3" reads as 1.2; text without a dot
            // throws.
            var part = text.Split('.');
            return new Index2<LevelSet>(int.Parse(part[0]), int.Parse(part[1]));
        }

        /// <summary>
        /// Inverse of ParseLevelIndex; ProfileManager stores the level in this form.
        /// </summary>
        public static string ToString(Index2<LevelSet> levelIndex)
        {
            return string.Format("{0}.{1}", levelIndex.Value1, levelIndex.Value2);
        }

        public HogStartSettings GetStartSettings(Index2<LevelSet> levelIndex)
        {
            // Throws if no level has the index.
            return LevelList.First(level => level.LevelIndex.Equals(levelIndex));
        }

        /// <summary>
        /// The level after the given one; the first again after the last.
        /// </summary>
        public Index2<LevelSet> GetNextLevelIndex(Index2<LevelSet> levelIndex)
        {
            // An index that is not in the list gives -1 here, so the result is the first level.
            var index = LevelList.FindIndex(level => level.LevelIndex.Equals(levelIndex));
            return LevelList[(index + 1) % LevelList.Count].LevelIndex;
        }
    }
}
