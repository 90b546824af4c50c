using System;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The build's settings: the gameplay mode a new profile starts in and whether the cheat key
    /// works.
    /// </summary>
    public class ApplicationConfig
    {
        public readonly GameplayMode GameplayMode;
        public readonly bool Cheat;

        public ApplicationConfig(Config config)
        {
            GameplayMode = Enum.Parse<GameplayMode>(config.Dictionary["GameplayMode"][0]);
            Cheat = bool.Parse(config.Dictionary["Cheat"][0]);
        }
    }
}
