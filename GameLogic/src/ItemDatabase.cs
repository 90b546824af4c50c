using System.Collections.Generic;
using System.Linq;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// Every item template: one per cell of each atlas, the blockers, the star, and the banana
    /// sets, which are atlas cells kept for the levels of their set.
    /// </summary>
    public class ItemDatabase
    {
        private readonly List<List<ItemTemplate>> AtlasList = new List<List<ItemTemplate>>();
        private readonly List<int> ColumnCountList = new List<int>();
        private readonly List<ItemTemplate> BlockerList;
        private readonly List<Cortege2<int, ItemTemplate>> BananaList = new List<Cortege2<int, ItemTemplate>>();
        public readonly ItemTemplate Star;

        public ItemDatabase(Config config)
        {
            foreach (var atlas in config.Dictionary["atlas"])
            {
                var part = atlas.Split(' ');
                int rowCount = int.Parse(part[1]), columnCount = int.Parse(part[2]);
                var atlasIndex = AtlasList.Count;
                ColumnCountList.Add(columnCount);
                AtlasList.Add(rowCount.Traverse().SelectMany(row => columnCount.Traverse().Select(column => new ItemTemplate(part[0], row, column, rowCount, columnCount) { AtlasIndex = atlasIndex })).ToList());
            }
            BlockerList = config.Dictionary["blocker"].Select(name => new ItemTemplate(name)).ToList();
            Star = new ItemTemplate(config.Dictionary["star"][0]);
            foreach (var banana in config.Dictionary["banana"])
            {
                var part = banana.Split(' ').Select(int.Parse).ToArray();
                BananaList.Add(new Cortege2<int, ItemTemplate>(part[0], AtlasList[part[1]][part[2] * ColumnCountList[part[1]] + part[3]]));
            }
        }

        /// <summary>
        /// The templates of the level's atlases; banana templates go only to the level of their
        /// set.
        /// </summary>
        public ItemTemplateCollection GetItemTemplateCollection(HogStartSettings startSettings)
        {
            var itemList = startSettings.UsedAtlasList.SelectMany(atlasIndex => AtlasList[atlasIndex]).ToList();
            var usedList = BananaList.Where(b => b.First == startSettings.BananaModeIndex).Select(b => b.Second).ToList();
            var excludedList = BananaList.Where(b => b.First != startSettings.BananaModeIndex).Select(b => b.Second).ToList();
            return new ItemTemplateCollection(startSettings.LevelIndex, itemList, BlockerList, usedList, excludedList);
        }
    }
}
