/*
 * Tests HogProgress's game rules directly on the model, with no scene playing the steps. The
 * assembly attribute makes tests across all classes run one at a time, since several clear or read
 * the shared PlayerPrefs or find scene objects by name. Start begins a sublevel, hides the
 * instruction and drops the steps queued so far, so each test sees only the steps its own actions
 * queue. FindSet gathers one matching set from the pickable items, ClickSet clicks it, and Steps
 * drains the queue for inspection.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using GameLogic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests : TestLevel
{
    HogProgress Start(int sublevel, GameplayMode mode = GameplayMode.Normal)
    {
        var progress = StartProgress(sublevel, mode);
        progress.HideInstruction();
        progress.FxProcessQueue.Clear();
        return progress;
    }

    /// <summary>
    /// Walks the group's pickable items in list order. The first item fixes the set copy. Each
    /// later item joins only if it has the same copy, fills a slot not yet taken, and matches the
    /// first item's colour, size or mirror wherever that mode is PickSame. For example, with a pair
    /// under PickSame colour, only a slot-2 item of the same copy and colour joins after the first
    /// slot-1 item.
    /// </summary>
    static List<ItemProgress> FindSet(HogProgress progress, int group)
    {
        var settings = progress.StartSettings;
        var set = new List<ItemProgress>();
        foreach (var item in progress.ItemProgressList.Where(i => i.Group == group && progress.CanPick(i)))
        {
            var first = set.FirstOrDefault();
            if (first == null || (item.SetCopy == first.SetCopy && set.All(s => s.Slot != item.Slot)
                && (!settings.ColorHogMode.IsPickSame() || item.ItemInfo.ColorValue == first.ItemInfo.ColorValue)
                && (!settings.SizeHogMode.IsPickSame() || item.ItemInfo.SizeValue == first.ItemInfo.SizeValue)
                && (!settings.MirrorHogMode.IsPickSame() || item.ItemInfo.MirrorValue == first.ItemInfo.MirrorValue)))
                set.Add(item);
        }
        return set;
    }

    /// <summary>
    /// A bubbled item needs one click to burst its bubble and a second to select it.
    /// </summary>
    static void ClickSet(HogProgress progress, List<ItemProgress> set)
    {
        foreach (var item in set)
        {
            if (item.Bubble)
                progress.Click(item);
            progress.Click(item);
        }
    }

    /// <summary>
    /// Takes a copy before clearing the queue. The next call then returns only the steps queued in
    /// between.
    /// </summary>
    List<FxProcess> Steps(HogProgress progress)
    {
        var steps = progress.FxProcessQueue.ToList();
        progress.FxProcessQueue.Clear();
        return steps;
    }

    /// <summary>
    /// For each level in the database, checks the following: the count of group items equals groups
    /// × TotalRepeat × combinations per copy; bubble and monochrome flags follow the modes; there
    /// is one template per group and one star under BonusStar; waste items are hidden; blockers,
    /// recognised by an x scale of 400, number three and lie on the lowest layers; group items lie
    /// above every other non-pickable, non-star item; layers form a permutation; and each index
    /// equals its list position.
    /// </summary>
    [Fact]
    public void EveryLevelGeneratesWhatItsSettingsAsk()
    {
        foreach (var settings in Data.LevelDatabase.LevelList)
        {
            var progress = Start(settings.LevelIndex.Value2);
            var items = progress.ItemProgressList;
            var perCopy = StartSettingsHelper.TraverseSplitColorSize(settings.SetHogMode, settings.SplitHogMode, settings.ColorHogMode, settings.SameColorRepeat, settings.SizeHogMode, settings.SameSizeRepeat, settings.MirrorHogMode).Count();
            var groupItems = items.Where(i => i.Group >= 0).ToList();
            Assert.Equal(settings.ItemGroupCount * settings.TotalRepeat * perCopy, groupItems.Count);
            Assert.All(groupItems, i => Assert.True(i.ItemInfo.Pickable));
            Assert.All(groupItems, i => Assert.Equal(settings.BubbleHogMode == BubbleHogMode.BubbleOn, i.Bubble));
            Assert.All(groupItems, i => Assert.Equal(!settings.ColorHogMode.IsSingle(), i.ItemInfo.ItemColorInfo.IsMonochrome));
            Assert.Equal(settings.ItemGroupCount, groupItems.Select(i => i.ItemInfo.ItemTemplate).Distinct().Count());
            var star = settings.BonusHogMode == BonusHogMode.BonusStar ? 1 : 0;
            Assert.Equal(star, items.Count(i => i.Star));
            // This holds only if the non-star items reach TotalObjectCount. For example, a target
            // of 30 with 25 items gives Max 30, which does not equal 25.
            Assert.Equal(System.Math.Max(settings.TotalObjectCount, items.Count - star), items.Count - star);
            var waste = settings.ActionHogMode == ActionHogMode.ActionWaste ? settings.ItemGroupCount * settings.ActionHogModeWasteCount : 0;
            Assert.Equal(waste, items.Count(i => !i.Visible));
            var blockers = items.Where(i => i.Scale.x == 400f).ToList();
            Assert.Equal(settings.BlockerHogMode == BlockerHogMode.BlockerOn ? 3 : 0, blockers.Count);
            Assert.All(blockers, b => Assert.True(b.Layer < blockers.Count));
            // DefaultIfEmpty(−1) lets a level with no such items pass for any layer.
            Assert.True(groupItems.Min(i => i.Layer) > items.Where(i => !i.ItemInfo.Pickable && !i.Star).Select(i => i.Layer).DefaultIfEmpty(-1).Max());
            Assert.Equal(Enumerable.Range(0, items.Count), items.Select(i => i.Layer).OrderBy(l => l));
            Assert.Equal(Enumerable.Range(0, items.Count), items.Select(i => i.Index));
            var boxes = progress.RestrictionArray.Select(b => b.ItemTemplate).ToList();
            // Under Green, the boxes show the first three distinct group templates in list order.
            // Under any other restriction, every box's template is null.
            if (settings.RestrictionHogMode == RestrictionHogMode.Green)
                Assert.Equal(groupItems.Select(i => i.ItemInfo.ItemTemplate).Distinct().Take(3), boxes);
            else
                Assert.All(boxes, Assert.Null);
        }
        var banana = Start(6);
        Assert.All(banana.ItemProgressList.Where(i => i.Group >= 0), i => Assert.Equal("00_atlas_03", i.ItemInfo.ItemTemplate.TextureName));
    }

    /// <summary>
    /// Each level is played by matching the first open group until it leaves Gameplay. Under Green,
    /// only groups shown in a box count as open. The result must be a win scoring groups ×
    /// TotalRepeat × MatchPoints, ending with the win window and exactly one firework step. The
    /// profile and the "LevelIndex" pref must both move to the next level, and after level (1, 7)
    /// the next level is (1, 1).
    /// </summary>
    [Fact]
    public void EveryLevelIsWonByClickingItsSetsAndTheProfileMovesOn()
    {
        foreach (var settings in Data.LevelDatabase.LevelList)
        {
            var progress = Start(settings.LevelIndex.Value2);
            while (progress.State == HogProgress.StateType.Gameplay)
            {
                var group = Enumerable.Range(0, settings.ItemGroupCount).First(g => !progress.IsGroupDone(g) && (settings.RestrictionHogMode != RestrictionHogMode.Green || progress.RestrictionArray.Any(b => b.Group == g)));
                ClickSet(progress, FindSet(progress, group));
            }
            Assert.Equal(HogProgress.StateType.Win, progress.State);
            Assert.Equal(settings.ItemGroupCount * settings.TotalRepeat * HogProgress.MatchPoints, progress.Score);
            var steps = Steps(progress);
            Assert.IsType<ShowWinWindowFxProcess>(steps.Last());
            Assert.Single(steps.OfType<StartFireworkFxProcess>());
            Assert.Equal(Data.LevelDatabase.GetNextLevelIndex(settings.LevelIndex), ProfileManager.CurrentProfile.LevelIndex);
            Assert.Equal(LevelDatabase.ToString(ProfileManager.CurrentProfile.LevelIndex), PlayerPrefs.GetString("LevelIndex", ""));
        }
        Assert.Equal(new Index2<LevelSet>(1, 1), Data.LevelDatabase.GetNextLevelIndex(new Index2<LevelSet>(1, 7)));
    }

    /// <summary>
    /// After one set on bubbled sublevel 7, MatchAll matches the rest. The state must be a win with
    /// three matches scored, and MatchAll must queue six bubble bursts.
    /// </summary>
    [Fact]
    public void TheCheatMatchesEveryRemainingSet()
    {
        var progress = Start(7);
        ClickSet(progress, FindSet(progress, 0));
        Steps(progress);
        progress.MatchAll();
        Assert.Equal(HogProgress.StateType.Win, progress.State);
        Assert.Equal(3 * HogProgress.MatchPoints, progress.Score);
        Assert.Equal(6, Steps(progress).OfType<BurstBubbleFxProcess>().Count());
    }

    /// <summary>
    /// The first click only selects. The second completes the pair and queues its steps in the
    /// listed order. The pick step has no trigger outside Expert mode. One match scores 100, counts
    /// one, syncs the profile once and adds 100 to its score. Matched items become hidden,
    /// unselected and unpickable, and clicking one again queues only a click-blocker step.
    /// </summary>
    [Fact]
    public void MatchingASetScoresCountsAndQueuesItsSteps()
    {
        var progress = Start(2);
        var set = FindSet(progress, 0);
        progress.Click(set[0]);
        Assert.True(set[0].Selected);
        progress.Click(set[1]);
        var steps = Steps(progress);
        Assert.Equal(new[] { typeof(SelectHogFxProcess), typeof(SelectHogFxProcess), typeof(SelectHogFxProcess), typeof(SelectHogFxProcess), typeof(CombineHogFxProcess), typeof(PickHogFxProcess), typeof(HideHogFxProcess), typeof(HideHogFxProcess), typeof(SetScoreHogFxProcess), typeof(SetCounterHogFxProcess) }, steps.Select(s => s.GetType()));
        Assert.Null(steps.OfType<PickHogFxProcess>().Single().Trigger);
        Assert.Equal(100, steps.OfType<SetScoreHogFxProcess>().Single().Score);
        Assert.Equal((100, 1, 1, 100), (progress.Score, progress.MatchCount, SyncCount, ProfileManager.CurrentProfile.Score));
        Assert.All(set, i => Assert.False(i.Visible || i.Selected || progress.CanPick(i)));
        progress.Click(set[0]);
        Assert.IsType<ClickBlockerFxProcess>(Steps(progress).Single());
    }

    [Fact]
    public void WrongPicksClearTheSelection()
    {
        var progress = Start(2);
        var first = FindSet(progress, 0);
        var other = FindSet(progress, 1);
        // An item from another group replaces the current selection. Clicking a selected item
        // again deselects it.
        progress.Click(first[0]);
        progress.Click(other[1]);
        Assert.False(first[0].Selected);
        Assert.True(other[1].Selected);
        progress.Click(other[1]);
        Assert.False(other[1].Selected);

        // Under PickSame colour on sublevel 4, a slot-2 item of another colour replaces the slot-1
        // selection. A slot-1 item that matches its colour then joins it.
        var pickSame = Start(4);
        var slot1 = pickSame.ItemProgressList.Where(i => i.Group == 0 && i.Slot == ParamValueVariant.QuadPosition1).ToList();
        var slot2 = pickSame.ItemProgressList.Where(i => i.Group == 0 && i.Slot == ParamValueVariant.QuadPosition2).ToList();
        pickSame.Click(slot1[0]);
        var mismatch = slot2.First(i => i.ItemInfo.ColorValue != slot1[0].ItemInfo.ColorValue);
        pickSame.Click(mismatch);
        Assert.False(slot1[0].Selected);
        Assert.True(mismatch.Selected);
        var fit = slot1.First(i => i.ItemInfo.ColorValue == mismatch.ItemInfo.ColorValue);
        pickSame.Click(fit);
        Assert.True(fit.Selected && mismatch.Selected);
    }

    [Fact]
    public void GreenBoxesForbidGroupsTheyDoNotShowAndRotateOnTheirTimer()
    {
        // On sublevel 3, group 4 is shown in no box, so clicking it neither selects nor queues
        // anything. After one RestrictionTimerS the boxes show groups 3, 4 and 0. The rotation
        // queues six hide and show steps, and group 4 then becomes selectable.
        var progress = Start(3);
        var hidden = FindSet(progress, 4);
        progress.Click(hidden[0]);
        Assert.False(hidden[0].Selected);
        Assert.Empty(Steps(progress));

        progress.OnUpdate(progress.StartSettings.RestrictionTimerS);
        Assert.Equal(new[] { 3, 4, 0 }, progress.RestrictionArray.Select(b => b.Group));
        var steps = Steps(progress);
        Assert.Equal(6, steps.Count(s => s is HideRestrictionHogFxProcess || s is ShowRestrictionHogFxProcess));
        progress.Click(hidden[0]);
        Assert.True(hidden[0].Selected);

        // Matching group 3 replaces its box with group 1. The single waste step makes exactly one
        // item visible.
        ClickSet(progress, FindSet(progress, 3));
        Assert.Equal(new[] { 1, 4, 0 }, progress.RestrictionArray.Select(b => b.Group));
        Assert.Single(Steps(progress).OfType<SetVisibleWasteHogFxProcess>().Single().Items);
    }

    [Fact]
    public void BubblesBurstOnAClickAndSpawnOnAWrongPick()
    {
        var progress = Start(7);
        var first = FindSet(progress, 0)[0];
        var other = FindSet(progress, 1)[0];
        // The first click on a bubbled item only bursts it. Then other is burst and selected. A
        // wrong pick on first spawns a new bubble on first itself and clears both selections.
        progress.Click(first);
        Assert.IsType<BurstBubbleFxProcess>(Steps(progress).Single());
        Assert.False(first.Bubble || first.Selected);
        progress.Click(other);
        progress.Click(other);
        progress.Click(first);
        var spawn = Steps(progress).OfType<SpawnBubbleFxProcess>().Single();
        Assert.Same(first, spawn.Item);
        Assert.True(first.Bubble);
        Assert.False(first.Selected || other.Selected);
    }

    [Fact]
    public void TheTimerLosesTheLevelAndItsOkRestartsIt()
    {
        var progress = Start(1);
        // Time spent before a match does not lose the level after it. For any match time T above 2
        // s, the two updates give 2(T − 1) > T and play goes on. The 2 s after that lose it, with
        // TimeLeft clamped to 0. Hide-all and then the lose window close the queue. Later clicks
        // queue nothing, and OnLoseOk restarts level (1, 1).
        progress.OnUpdate(progress.StartSettings.MatchTimeS - 1f);
        ClickSet(progress, FindSet(progress, 0));
        progress.OnUpdate(progress.StartSettings.MatchTimeS - 1f);
        Assert.Equal(HogProgress.StateType.Gameplay, progress.State);
        progress.OnUpdate(2f);
        Assert.Equal(HogProgress.StateType.Lose, progress.State);
        Assert.Equal(0f, progress.TimeLeft);
        var steps = Steps(progress);
        Assert.IsType<HideAllHogFxProcess>(steps[steps.Count - 2]);
        Assert.IsType<ShowLoseWindowFxProcess>(steps.Last());
        progress.Click(FindSet(progress, 1)[0]);
        Assert.Empty(Steps(progress));
        progress.OnLoseOk();
        Assert.Equal(new[] { new Index2<LevelSet>(1, 1) }, Started);
    }

    [Fact]
    public void WinOkStartsTheNextLevelAfterTheWindowHides()
    {
        // Matching all five groups wins sublevel 1. OnWinOk first queues hiding the window, and
        // level (1, 2) starts only when the second step's trigger fires.
        var progress = Start(1);
        foreach (var group in Enumerable.Range(0, 5))
            ClickSet(progress, FindSet(progress, group));
        Steps(progress);
        progress.OnWinOk();
        var steps = Steps(progress);
        Assert.IsType<HideWinWindowFxProcess>(steps[0]);
        Assert.Empty(Started);
        steps[1].Trigger.OnTrigger();
        Assert.Equal(new[] { new Index2<LevelSet>(1, 2) }, Started);
    }

    [Fact]
    public void AHintFlashesTheFirstOpenGroupAndTheStarGivesOneBack()
    {
        // The first hint leaves a count of 2. It flashes the set of group 0, the first open group,
        // and queues a refresh. Matching that group queues a flash step with Flash off. The star
        // then gives one hint back, for a count of 3. Three hints empty the count, and a fourth
        // one queues no refresh, so only three refresh steps appear.
        var progress = Start(2);
        progress.UseHint();
        Assert.Equal(2, progress.HintProgress.Count);
        var steps = Steps(progress);
        var flash = (HintFlashFxProcess)steps[0];
        Assert.True(flash.Flash);
        Assert.Equal(FindSet(progress, 0), flash.Items);
        Assert.IsType<RefreshHintFxProcess>(steps[1]);
        ClickSet(progress, FindSet(progress, 0));
        Assert.False(Steps(progress).OfType<HintFlashFxProcess>().Single().Flash);

        var star = progress.ItemProgressList.Single(i => i.Star);
        progress.Click(star);
        Assert.IsType<PickStarFxProcess>(Steps(progress).Single());
        Assert.Equal(3, progress.HintProgress.Count);
        progress.UseHint();
        progress.UseHint();
        progress.UseHint();
        Assert.Equal(0, progress.HintProgress.Count);
        progress.UseHint();
        Assert.Equal(3, Steps(progress).OfType<RefreshHintFxProcess>().Count());
    }

    [Fact]
    public void ExpertQueueRecordsHideTheirItemsTenSecondsAfterThePick()
    {
        // In Expert mode the matched items stay visible after the pick. Eleven seconds pass with
        // nothing hidden, because the countdown starts only when the pick step's trigger fires.
        // After that, 9.9 s hide nothing, and at 10.1 s one step hides the whole set.
        var progress = Start(1, GameplayMode.Expert);
        var set = FindSet(progress, 0);
        ClickSet(progress, set);
        var pick = Steps(progress).OfType<PickHogFxProcess>().Single();
        Assert.True(set[0].Visible);
        progress.OnUpdate(11f);
        Assert.Empty(Steps(progress));
        pick.Trigger.OnTrigger();
        progress.OnUpdate(9.9f);
        Assert.Empty(Steps(progress));
        progress.OnUpdate(0.2f);
        Assert.Equal(set, Steps(progress).OfType<HideQueueItemFxProcess>().Single().Items);
        Assert.False(set[0].Visible);
    }

    [Fact]
    public void ShufflingGivesTheRestNewPositionsInsideTheField()
    {
        // After a match on sublevel 4, one shuffle step lists every other item in list order. Each
        // of them must get a new position. X must stay within 1.1 times the field's left and right
        // bounds, and y within 60 units past its bottom and top.
        var progress = Start(4);
        var before = progress.ItemProgressList.ToDictionary(i => i, i => i.Position);
        var set = FindSet(progress, 0);
        ClickSet(progress, set);
        var shuffled = Steps(progress).OfType<ShuffleHogFxProcess>().Single().Items;
        Assert.Equal(progress.ItemProgressList.Except(set), shuffled);
        Assert.All(shuffled, i => Assert.NotEqual(before[i], i.Position));
        Assert.All(shuffled, i => Assert.InRange(i.Position.x, HogHelper.HogLeft * 1.1f, HogHelper.HogRightNoRestriction * 1.1f));
        Assert.All(shuffled, i => Assert.InRange(i.Position.y, HogHelper.HogBottom - 60f, HogHelper.HogTop + 60f));
    }
}
