/*
 * Orders corrections by ascending Complexity.
 */
using System.Collections.Generic;

namespace GameLogic
{
	public struct LevelStartSettingsCorrectionComparer : IComparer<LevelStartSettingsCorrection>
	{
		public int Compare(LevelStartSettingsCorrection x, LevelStartSettingsCorrection y)
		{
			return x.Complexity.CompareTo(y.Complexity);
		}
	}
}
