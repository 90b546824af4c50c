/*
 * Pairs a level's start settings with a candidate item group count, match time and complexity
 * score. GetCorrected builds a new HogStartSettings that passes the listed settings through and
 * takes the group count and match time from this struct. Complexity is not copied and serves only
 * for ordering.
 */
namespace GameLogic
{
	public struct LevelStartSettingsCorrection
	{
		public HogStartSettings HogStartSettings;

		public int ItemGroupCount;

		public int MatchTime;

		public float Complexity;

		public HogStartSettings GetCorrected()
		{
			return new HogStartSettings(HogStartSettings.LevelIndex, ItemGroupCount, HogStartSettings.SetHogMode, HogStartSettings.SplitHogMode, HogStartSettings.ColorHogMode, HogStartSettings.SameColorRepeat, HogStartSettings.SizeHogMode, HogStartSettings.SameSizeRepeat, HogStartSettings.AlphaHogMode, HogStartSettings.RotationHogMode, HogStartSettings.PositionHogMode, HogStartSettings.RestrictionHogMode, HogStartSettings.ActionHogMode, HogStartSettings.BlockerHogMode, HogStartSettings.ShuffleHogMode, HogStartSettings.BonusHogMode, HogStartSettings.BubbleHogMode, HogStartSettings.TotalRepeat, MatchTime, HogStartSettings.RestrictionTimerS, HogStartSettings.UsedAtlasList, HogStartSettings.BananaModeIndex, HogStartSettings.TotalObjectCount, HogStartSettings.SizeHogModeVariant, HogStartSettings.BubbleHogModeSpeed, HogStartSettings.ActionHogModeWasteCount, HogStartSettings.ItemScale, HogStartSettings.MirrorHogMode);
		}
	}
}
