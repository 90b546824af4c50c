/*
 * Hands out item, blocker and banana-mode templates for one level from fixed lists, each with its
 * own cursor. GetItem cycles through the item list, wrapping to the start and skipping templates
 * found in either banana-mode list, and logs every atlas index it sees for the first time.
 * GetBlocker walks its list forward without wrapping, while GetBananaModeItem wraps and throws on
 * an empty list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
	public class ItemTemplateCollection
	{
		private readonly HashSet<int> LastUsedAtlasIndex = new HashSet<int>();

		public readonly Index2<LevelSet> LevelIndex;

		public readonly List<ItemTemplate> ItemTemplateList;

		public readonly List<ItemTemplate> BlockerTemplateList;

		public readonly List<ItemTemplate> BananaModeUsedList;

		public readonly List<ItemTemplate> BananaModeExcludedList;

		private int ItemIndex;

		private int BlockerIndex;

		private int BananaModeIndex;

		public ItemTemplateCollection(Index2<LevelSet> levelIndex, List<ItemTemplate> itemTemplateList, List<ItemTemplate> blockerTemplateList, List<ItemTemplate> bananaModeUsedList, List<ItemTemplate> bananaModeExcludedList)
		{
			LevelIndex = levelIndex;
			ItemTemplateList = itemTemplateList;
			BlockerTemplateList = blockerTemplateList;
			BananaModeUsedList = bananaModeUsedList;
			BananaModeExcludedList = bananaModeExcludedList;
		}

		public ItemTemplate GetItem()
		{
			ItemTemplate itemTemplate;
			do
			{
				// The wrap check comes before the read, so the index may rest at Count between
				// calls and is still valid on the next call.
				if (ItemIndex >= ItemTemplateList.Count)
				{
					ItemIndex = 0;
				}
				itemTemplate = ItemTemplateList[ItemIndex];
				ItemIndex++;
			}
			while (BananaModeUsedList.Contains(itemTemplate) || BananaModeExcludedList.Contains(itemTemplate));
			if (!LastUsedAtlasIndex.Contains(itemTemplate.AtlasIndex))
			{
				// The level label is logged only before the first atlas index is recorded.
				if (!LastUsedAtlasIndex.Any())
				{
					Debug.Log("LEVEL: " + string.Format("{0}.{1}", SetInfoHelper.GetEpisodeIndex(LevelIndex).Value, SetInfoHelper.GetSublevelIndex(LevelIndex).Value));
				}
				LastUsedAtlasIndex.Add(itemTemplate.AtlasIndex);
				Debug.Log("USED ATLAS INDEX: " + itemTemplate.AtlasIndex);
			}
			return itemTemplate;
		}

		public ItemTemplate GetBlocker()
		{
			ItemTemplate result = BlockerTemplateList[BlockerIndex];
			BlockerIndex++;
			return result;
		}

		public ItemTemplate GetBananaModeItem()
		{
			if (BananaModeUsedList.Count == 0)
			{
				throw new Exception("BananaModeUsedList.Count == 0");
			}
			if (BananaModeIndex >= BananaModeUsedList.Count)
			{
				BananaModeIndex = 0;
			}
			ItemTemplate result = BananaModeUsedList[BananaModeIndex];
			BananaModeIndex++;
			return result;
		}
	}
}
