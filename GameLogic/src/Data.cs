/*
 * Loads the item and level text assets from Resources when constructed, and parses each one into a
 * Config handed to its database.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The game's data files.
    /// </summary>
    public class Data
    {
        public readonly ItemDatabase ItemDatabase;
        public readonly LevelDatabase LevelDatabase;

        public Data()
        {
            ItemDatabase = new ItemDatabase(Load("Items"));
            LevelDatabase = new LevelDatabase(Load("Levels"));
        }

        public static Config Load(string path)
        {
            return new Config(Resources.Load<TextAsset>(path).text);
        }
    }
}
