/*
 * Loads the player's mode, level, score and hints from PlayerPrefs at construction, falling back
 * to config and level-list defaults, and writes them back on Save. Changes such as MoveToNextLevel
 * live only in memory until Save is called.
 */
using System;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class Profile
    {
        public GameplayMode GameplayMode;
        public Index2<LevelSet> LevelIndex;
        public int Score;
        public int HintCount;
    }

    /// <summary>
    /// The player's profile, kept in PlayerPrefs. A new profile starts at the first level with 3
    /// hints.
    /// </summary>
    public class ProfileManager
    {
        private readonly LevelDatabase LevelDatabase;

        public readonly Profile CurrentProfile;

        public ProfileManager(ApplicationConfig applicationConfig, LevelDatabase levelDatabase)
        {
            LevelDatabase = levelDatabase;
            // The default level is the first in LevelList, written out and parsed back, so an
            // empty list throws here.
            CurrentProfile = new Profile
            {
                GameplayMode = Enum.Parse<GameplayMode>(PlayerPrefs.GetString("GameplayMode", applicationConfig.GameplayMode.ToString())),
                LevelIndex = LevelDatabase.ParseLevelIndex(PlayerPrefs.GetString("LevelIndex", LevelDatabase.ToString(levelDatabase.LevelList[0].LevelIndex))),
                Score = PlayerPrefs.GetInt("Score", 0),
                HintCount = PlayerPrefs.GetInt("HintCount", 3)
            };
        }

        /// <summary>
        /// Advances from the level passed in, not from the stored one; after the last level it
        /// wraps to the first.
        /// </summary>
        public void MoveToNextLevel(Index2<LevelSet> levelIndex)
        {
            CurrentProfile.LevelIndex = LevelDatabase.GetNextLevelIndex(levelIndex);
        }

        public void Save()
        {
            PlayerPrefs.SetString("GameplayMode", CurrentProfile.GameplayMode.ToString());
            PlayerPrefs.SetString("LevelIndex", LevelDatabase.ToString(CurrentProfile.LevelIndex));
            PlayerPrefs.SetInt("Score", CurrentProfile.Score);
            PlayerPrefs.SetInt("HintCount", CurrentProfile.HintCount);
            // PlayerPrefs.Save writes to disk at once instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }
    }
}
