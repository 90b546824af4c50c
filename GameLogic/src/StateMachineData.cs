/*
 * Builds and holds what all states share, and serves localized texts. The "Texts" table is loaded
 * once into a dictionary keyed by LocalizedTextType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;

namespace GameLogic
{
    /// <summary>
    /// What every state shares: the settings, the data, the texts, the profile and the managers.
    /// </summary>
    public class StateMachineData : ILocalizer
    {
        /// <summary>
        /// Field initializers run in order before the constructor body, so the config and Data
        /// exist when the constructor builds ProfileManager from them.
        /// </summary>
        public readonly ApplicationConfig ApplicationConfig = new ApplicationConfig(Data.Load("ApplicationConfig"));
        public readonly Data Data = new Data();
        public readonly ProfileManager ProfileManager;
        public readonly SettingsManager SettingsManager = new SettingsManager();
        public readonly CursorManager CursorManager = new CursorManager();
        public readonly AssetBundleManager AssetBundleManager = new AssetBundleManager();
        private readonly Dictionary<LocalizedTextType, string> TextDictionary;

        public StateMachineData()
        {
            ProfileManager = new ProfileManager(ApplicationConfig, Data.LevelDatabase);
            // Every key must parse as a LocalizedTextType name, or Enum.Parse throws. Two keys
            // parsing to the same type make ToDictionary throw. Only the first value of each entry
            // is kept.
            TextDictionary = Data.Load("Texts").Dictionary.ToDictionary(pair => Enum.Parse<LocalizedTextType>(pair.Key), pair => pair.Value[0]);
        }

        public string GetLocalizedText(LocalizedTextType type)
        {
            // A type missing from the table throws KeyNotFoundException.
            return TextDictionary[type];
        }

        public void SyncScore()
        {
            ProfileManager.Save();
        }
    }
}
