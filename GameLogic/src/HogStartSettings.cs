/*
 * Holds the settings of one hog level in one object that cannot be reassigned. It has a level
 * index, group and object counts, a mode for each game rule, the optional repeat variants for size
 * and color, times, atlases and scales. The constructor only copies each argument into the field
 * of the same name and checks nothing. Other code reads these fields. For example,
 * StartSettingsHelper turns the split, color, size and mirror modes into the list operators that
 * build item combinations.
 */
using DataBaseLib;
using System.Collections.Generic;

namespace GameLogic
{
    public class HogStartSettings
    {
        public readonly Index2<LevelSet> LevelIndex;
        public readonly int ItemGroupCount;
        /// <summary>
        /// This is a ParamVariant, the same kind of value that
        /// StartSettingsHelper.TraverseSplitColorSize takes as its setVariant. It fixes which
        /// positions (one to four) the combinations walk through.
        /// </summary>
        public readonly DataBaseLib.ParamVariant SetHogMode;
        public readonly AlphaHogMode AlphaHogMode;
        public readonly RotationHogMode RotationHogMode;
        public readonly PositionHogMode PositionHogMode;
        public readonly RestrictionHogMode RestrictionHogMode;
        public readonly ActionHogMode ActionHogMode;
        public readonly BlockerHogMode BlockerHogMode;
        public readonly ShuffleHogMode ShuffleHogMode;
        public readonly BonusHogMode BonusHogMode;
        public readonly BubbleHogMode BubbleHogMode;
        public readonly SplitHogMode SplitHogMode;
        public readonly SizeHogMode SizeHogMode;
        public readonly ColorHogMode ColorHogMode;
        /// <summary>
        /// In StartSettingsHelper the size and color repeat variants are read only when their mode
        /// is PickSame. For any other mode they can stay empty.
        /// </summary>
        public readonly Maybe<DataBaseLib.ParamVariant> SameSizeRepeat;
        public readonly Maybe<DataBaseLib.ParamVariant> SameColorRepeat;
        public readonly int TotalRepeat;
        public readonly int MatchTimeS;
        public readonly int RestrictionTimerS;
        public readonly int BananaModeIndex;
        /// <summary>
        /// readonly fixes only the reference. The constructor stores the caller's list without
        /// copying it, so later changes to that list show through here.
        /// </summary>
        public readonly List<int> UsedAtlasList;
        public readonly int TotalObjectCount;
        public readonly int SizeHogModeVariant;
        public readonly float BubbleHogModeSpeed;
        public readonly int ActionHogModeWasteCount;
        public readonly float ItemScale;
        public readonly MirrorHogMode MirrorHogMode;

        /// <summary>
        /// The parameters are in a different order from the fields. Split, color with its repeat
        /// and then size with its repeat come before the other modes. Positional callers must
        /// follow this order, because several neighbouring arguments share a type and a swap would
        /// still compile.
        /// </summary>
        public HogStartSettings(Index2<LevelSet> levelIndex, int itemGroupCount,
            ParamVariant setHogMode,
            SplitHogMode splitHogMode,
            ColorHogMode colorHogMode,
            Maybe<DataBaseLib.ParamVariant> sameColorRepeat,
            SizeHogMode sizeHogMode,
            Maybe<DataBaseLib.ParamVariant> sameSizeRepeat,
            AlphaHogMode alphaHogMode,
            RotationHogMode rotationHogMode,
            PositionHogMode positionHogMode,
            RestrictionHogMode restrictionHogMode,
            ActionHogMode actionHogMode,
            BlockerHogMode blockerHogMode,
            ShuffleHogMode shuffleHogMode,
            BonusHogMode bonusHogMode,
            BubbleHogMode bubbleHogMode,
            int totalRepeat,
            int matchTimeS,
            int restrictionTimerS,
            List<int> usedAtlasList,
            int bananaModeIndex,
            int totalObjectCount,
            int sizeHogModeVariant,
            float bubbleHogModeSpeed,
            int actionHogModeWasteCount,
            float itemScale,
            MirrorHogMode mirrorHogMode)
        {
            LevelIndex = levelIndex;
            ItemGroupCount = itemGroupCount;
            SetHogMode = setHogMode;
            AlphaHogMode = alphaHogMode;
            RotationHogMode = rotationHogMode;
            PositionHogMode = positionHogMode;
            RestrictionHogMode = restrictionHogMode;
            ActionHogMode = actionHogMode;
            BlockerHogMode = blockerHogMode;
            ShuffleHogMode = shuffleHogMode;
            BonusHogMode = bonusHogMode;
            BubbleHogMode = bubbleHogMode;
            SplitHogMode = splitHogMode;
            SizeHogMode = sizeHogMode;
            ColorHogMode = colorHogMode;
            SameSizeRepeat = sameSizeRepeat;
            SameColorRepeat = sameColorRepeat;
            TotalRepeat = totalRepeat;
            MatchTimeS = matchTimeS;
            RestrictionTimerS = restrictionTimerS;
            // The list is stored as passed, not copied.
            UsedAtlasList = usedAtlasList;
            BananaModeIndex = bananaModeIndex;
            TotalObjectCount = totalObjectCount;
            SizeHogModeVariant = sizeHogModeVariant;
            BubbleHogModeSpeed = bubbleHogModeSpeed;
            ActionHogModeWasteCount = actionHogModeWasteCount;
            ItemScale = itemScale;
            MirrorHogMode = mirrorHogMode;
        }
    }
}
