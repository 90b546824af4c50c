/*
 * Holds the state of one hidden-object level and changes it in response to clicks, hints, menu
 * buttons and frame updates, queueing an effect for each visible change. The constructor generates
 * every item, fills the queue of waiting groups and, in Green mode, gives each restriction box its
 * first group. Click builds a selection through Fits until it holds SlotCount pieces, and Match
 * then records the set copy, scores it and advances boxes, waste, shuffling and the win check.
 * OnUpdate drives the Expert queue, the box timers and the match timer. State gates nearly every
 * entry point: HideInstruction and ShowInstruction move between Instruction and Gameplay, while
 * Match and OnUpdate end in Win or Lose.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The level's model: its items and its rules. Each decision is queued as an effect step,
    /// which the controller hands to the effect manager.
    /// </summary>
    public class HogProgress
    {
        /// <summary>
        /// Only Gameplay accepts clicks, hints, MatchAll and timer ticks, so returning to
        /// Instruction pauses the match timer. Nothing in this class leaves Win or Lose.
        /// </summary>
        public enum StateType
        {
            Instruction,
            Gameplay,
            Win,
            Lose
        }

        /// <summary>
        /// Added both to the level score and to the current profile's score for each matched set
        /// copy.
        /// </summary>
        public const int MatchPoints = 100;

        public readonly HogStartSettings StartSettings;
        public readonly GameplayMode GameplayMode;
        public readonly HintProgress HintProgress;
        /// <summary>
        /// One progress per restriction box. In Green mode each box holds the group it shows, or -1
        /// when it shows none.
        /// </summary>
        public readonly Array1<RestrictionSet, RestrictionProgress> RestrictionArray = new Array1<RestrictionSet, RestrictionProgress>(SetInfoHelper.RestrictionSet);
        /// <summary>
        /// Holds every item, including blockers, waste and decoys. Each item is created with the
        /// list count as its index, so that index equals its position here.
        /// </summary>
        public readonly List<ItemProgress> ItemProgressList = new List<ItemProgress>();
        public readonly Queue<FxProcess> FxProcessQueue = new Queue<FxProcess>();

        public StateType State { get; private set; }
        public int Score { get; private set; }
        public int MatchCount { get; private set; }
        public float TimeLeft { get; private set; }

        private readonly ProfileManager ProfileManager;
        private readonly IStateMachine StateMachine;
        private readonly IHogState HogState;
        private readonly System.Random Random = Helper.CreateRandom();
        /// <summary>
        /// The number of pieces in one set; a selection that reaches this count is matched.
        /// </summary>
        private readonly int SlotCount;
        /// <summary>
        /// Indexed by group number, so group numbers must run from 0 in the order the groups were
        /// generated.
        /// </summary>
        private readonly List<ItemTemplate> GroupTemplateList = new List<ItemTemplate>();
        private readonly List<ItemProgress> Selection = new List<ItemProgress>();
        /// <summary>
        /// The matched (group, set copy) pairs. Because it is a set, Win can compare its count with
        /// groups times repeats.
        /// </summary>
        private readonly HashSet<(int, int)> MatchedCopySet = new HashSet<(int, int)>();
        /// <summary>
        /// Groups waiting for a Green box, in the order they are shown.
        /// </summary>
        private readonly Queue<int> WaitingGroupQueue = new Queue<int>();
        /// <summary>
        /// Hidden waste items, revealed in batches after each match.
        /// </summary>
        private readonly Queue<ItemProgress> WasteQueue = new Queue<ItemProgress>();
        /// <summary>
        /// Records exist only in Expert mode. OnUpdate ticks them and hides their set once they
        /// report removal.
        /// </summary>
        private readonly List<ItemQueueRecord> QueueRecordList = new List<ItemQueueRecord>();
        private readonly List<ItemProgress> HintItemList = new List<ItemProgress>();
        /// <summary>
        /// -1 means no hint is flashing.
        /// </summary>
        private int HintGroup = -1;

        public HogProgress(HogStartSettings startSettings, GameplayMode gameplayMode, ItemDatabase itemDatabase, ProfileManager profileManager, IStateMachine stateMachine, IHogState hogState)
        {
            StartSettings = startSettings;
            GameplayMode = gameplayMode;
            ProfileManager = profileManager;
            StateMachine = stateMachine;
            HogState = hogState;
            HintProgress = new HintProgress(profileManager);
            SlotCount = startSettings.SetHogMode.TraverseParamValue().Count();
            // The timer starts at the per-match time and Match resets it, so the limit applies to
            // each match, not to the whole level.
            TimeLeft = startSettings.MatchTimeS;
            // Must run before the boxes are filled, because SetNextGroup reads GroupTemplateList,
            // which Generate builds.
            Generate(itemDatabase);

            foreach (var group in startSettings.ItemGroupCount.Traverse())
                WaitingGroupQueue.Enqueue(group);
            foreach (var index in RestrictionArray.TraverseIndex())
            {
                RestrictionArray[index] = new RestrictionProgress();
                // Boxes take groups from the front of the queue in turn, so with two boxes the
                // first two groups are shown and the rest wait.
                if (IsGreen)
                    SetNextGroup(RestrictionArray[index]);
            }

            // The level opens on the instruction with the timer paused; HideInstruction starts the
            // play.
            State = StateType.Instruction;
            Add(new InitHogFxProcess());
            Add(new ShowInstructionFxProcess());
        }

        private bool IsGreen { get { return StartSettings.RestrictionHogMode == RestrictionHogMode.Green; } }

        #region Generation

        private void Generate(ItemDatabase itemDatabase)
        {
            var settings = StartSettings;
            var collection = itemDatabase.GetItemTemplateCollection(settings);
            var monochrome = !settings.ColorHogMode.IsSingle();
            foreach (var group in settings.ItemGroupCount.Traverse())
            {
                // Banana-mode templates are drawn while that list has entries; after that,
                // ordinary items are drawn.
                var template = collection.BananaModeUsedList.Count > 0 ? collection.GetBananaModeItem() : collection.GetItem();
                GroupTemplateList.Add(template);
                foreach (var copy in settings.TotalRepeat.Traverse())
                {
                    // For each group and each set copy, one piece is made per combination, so a
                    // group has TotalRepeat times the number of combinations pieces.
                    foreach (var combination in StartSettingsHelper.TraverseSplitColorSize(settings.SetHogMode, settings.SplitHogMode, settings.ColorHogMode, settings.SameColorRepeat, settings.SizeHogMode, settings.SameSizeRepeat, settings.MirrorHogMode))
                    {
                        var colorInfo = new ItemColorInfo(monochrome, HogHelper.GetHueColor(combination.ColorParamValueVariant));
                        var item = new ItemProgress(this, new ItemInfo(template, colorInfo, combination, true), ItemProgressList.Count, group, copy, combination.SetParamValueVariant);
                        Place(item);
                        ItemProgressList.Add(item);
                        // Set after Place, so bubbles start wherever the item was placed.
                        item.Bubble = settings.BubbleHogMode == BubbleHogMode.BubbleOn;
                    }
                }
            }

            var blockerList = new List<ItemProgress>();
            if (settings.BlockerHogMode == BlockerHogMode.BlockerOn)
            {
                // One blocker for each entry of the blocker template list.
                foreach (var _ in collection.BlockerTemplateList.ToList())
                    blockerList.Add(AddUnpickable(collection.GetBlocker(), new Vector2(400f, 400f)));
            }
            if (settings.ActionHogMode == ActionHogMode.ActionWaste)
            {
                // Groups times waste count hidden items, revealed at most ActionHogModeWasteCount
                // per match.
                foreach (var _ in (settings.ItemGroupCount * settings.ActionHogModeWasteCount).Traverse())
                {
                    var waste = AddUnpickable(collection.GetItem(), new Vector2(200f, 200f));
                    waste.Visible = false;
                    WasteQueue.Enqueue(waste);
                }
            }
            // Unpickable decoys fill the list up to TotalObjectCount; if it already holds that
            // many, none are added.
            while (ItemProgressList.Count < settings.TotalObjectCount)
                AddUnpickable(collection.GetItem(), new Vector2(200f, 200f));
            // The star is added after the fill, so it can take the total one past
            // TotalObjectCount.
            if (settings.BonusHogMode == BonusHogMode.BonusStar)
                AddUnpickable(itemDatabase.Star, new Vector2(100f, 100f), true);

            var layerList = ItemProgressList.Except(blockerList).ToList();
            layerList.Shuffle(Random);
            // Blockers take the lowest layers. The rest are shuffled and then stably sorted with
            // unpickable non-stars before pickables and the star. For example, 2 blockers, 3
            // decoys and 4 pieces give layers 0–1, 2–4 and 5–8.
            foreach (var pair in blockerList.Concat(layerList.OrderBy(item => item.ItemInfo.Pickable || item.Star)).TraverseWithIndex())
                pair.Object.Layer = pair.Index;
        }

        private ItemProgress AddUnpickable(ItemTemplate template, Vector2 scale, bool star = false)
        {
            var tinted = !StartSettings.ColorHogMode.IsSingle();
            var colorInfo = new ItemColorInfo(tinted, tinted ? Random.GetRandomMonochromeColor() : Color.white);
            // Every unpickable item uses the single-position combination, so its slot is
            // SinglePosition1.
            var combination = new HogItemCombination(ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, 0);
            var item = new ItemProgress(this, new ItemInfo(template, colorInfo, combination, false), ItemProgressList.Count, scale, star);
            Place(item);
            ItemProgressList.Add(item);
            return item;
        }

        private void Place(ItemProgress item)
        {
            // The position depends on the slot as well as the position and restriction modes.
            item.Position = HogHelper.GetRandomPosition(Random, StartSettings.PositionHogMode, StartSettings.RestrictionHogMode, item.Slot);
            item.Rotation = StartSettings.RotationHogMode == RotationHogMode.RotationRandom ? (float)Random.NextDouble() * 360f : 0f;
        }

        #endregion

        private void Add(FxProcess fxProcess)
        {
            FxProcessQueue.Enqueue(fxProcess);
        }

        /// <summary>
        /// An item that can still be picked: pickable, not picked, its set copy not matched.
        /// </summary>
        public bool CanPick(ItemProgress item)
        {
            return item.ItemInfo.Pickable && !item.Picked && !MatchedCopySet.Contains((item.Group, item.SetCopy));
        }

        public bool IsGroupDone(int group)
        {
            // A group is done when every one of its set copies has been matched.
            return StartSettings.TotalRepeat.Traverse().All(copy => MatchedCopySet.Contains((group, copy)));
        }

        private bool IsShownByBox(int group)
        {
            // Outside Green mode every group counts as shown.
            return !IsGreen || RestrictionArray.Any(box => box.Group == group);
        }

        /// <summary>
        /// Same group and set copy, a slot the selection lacks, and in each PickSame mode the same
        /// value; an empty selection fits anything.
        /// </summary>
        private static bool Fits(List<ItemProgress> selection, ItemProgress item, HogStartSettings settings)
        {
            if (selection.Count == 0)
                return true;
            var first = selection[0].ItemInfo;
            // Comparing against the first selected item is enough, because each earlier item
            // passed the same comparison when it was added.
            return item.Group == selection[0].Group && item.SetCopy == selection[0].SetCopy
                && selection.All(selected => selected.Slot != item.Slot)
                && (!settings.ColorHogMode.IsPickSame() || item.ItemInfo.ColorValue == first.ColorValue)
                && (!settings.SizeHogMode.IsPickSame() || item.ItemInfo.SizeValue == first.SizeValue)
                && (!settings.MirrorHogMode.IsPickSame() || item.ItemInfo.MirrorValue == first.MirrorValue);
        }

        public void SetPosition(ItemProgress item, Vector3 position)
        {
            // The z coordinate is always flattened to 0.
            item.Position = new Vector3(position.x, position.y, 0f);
        }

        public void Click(ItemProgress item)
        {
            if (State != StateType.Gameplay)
                return;
            // A star is checked first, so clicking a picked star does nothing at all.
            if (item.Star)
            {
                if (!item.Picked)
                {
                    item.Picked = true;
                    item.Visible = false;
                    HintProgress.Add();
                    Add(new PickStarFxProcess(item));
                }
                return;
            }
            // A bubble only pops on this click; picking the item takes another click.
            if (item.Bubble)
            {
                item.Bubble = false;
                Add(new BurstBubbleFxProcess(item));
                return;
            }
            if (!CanPick(item))
            {
                Add(new ClickBlockerFxProcess(item));
                return;
            }
            if (item.Selected)
            {
                Select(item, false);
                return;
            }
            // A group not shown by any box ignores the click without any effect.
            if (!IsShownByBox(item.Group))
                return;
            // A piece that does not fit clears the selection. In bubble mode it is then trapped in
            // a bubble; otherwise it starts a new selection.
            if (!Fits(Selection, item, StartSettings))
            {
                // Iterates over a copy because Select removes items from Selection.
                foreach (var selected in Selection.ToList())
                    Select(selected, false);
                if (StartSettings.BubbleHogMode == BubbleHogMode.BubbleOn)
                {
                    item.Bubble = true;
                    Add(new SpawnBubbleFxProcess(item, HogHelper.GetBubbleSpeed(item.Position)));
                    return;
                }
            }
            Select(item, true);
            if (Selection.Count == SlotCount)
                Match(Selection.ToList());
        }

        /// <summary>
        /// Queues an effect even if the flag did not change.
        /// </summary>
        private void Select(ItemProgress item, bool selected)
        {
            item.Selected = selected;
            if (selected)
                Selection.Add(item);
            else
                Selection.Remove(item);
            Add(new SelectHogFxProcess(item, selected));
        }

        private void Match(List<ItemProgress> items)
        {
            foreach (var item in items)
            {
                Select(item, false);
                item.Picked = true;
            }
            var group = items[0].Group;
            MatchedCopySet.Add((group, items[0].SetCopy));

            // In split modes the pieces combine and only the first stays visible, so the pick
            // effect receives just that one.
            if (!StartSettings.SplitHogMode.IsSingle())
            {
                Add(new CombineHogFxProcess(items));
                foreach (var piece in items.Skip(1))
                    piece.Visible = false;
            }
            ItemQueueRecord record = null;
            if (GameplayMode == GameplayMode.Expert)
            {
                record = new ItemQueueRecord(items[0]);
                QueueRecordList.Add(record);
            }
            Add(new PickHogFxProcess(items.Where(item => item.Visible).ToList(), record));
            // In Normal mode all pieces hide at once; in Expert mode they stay until the queue
            // record removes them.
            if (GameplayMode == GameplayMode.Normal)
            {
                foreach (var item in items)
                {
                    item.Visible = false;
                    Add(new HideHogFxProcess(item));
                }
            }

            Score += MatchPoints;
            Add(new SetScoreHogFxProcess(Score, MatchPoints, items[0].Position));
            MatchCount++;
            Add(new SetCounterHogFxProcess(MatchCount));
            // Each match restores the full per-match time.
            TimeLeft = StartSettings.MatchTimeS;
            ProfileManager.CurrentProfile.Score += MatchPoints;
            HogState.SyncScore();

            if (IsGroupDone(group))
            {
                if (HintGroup == group)
                    StopHintFlash();
                // The matching boxes are listed first because ShowNextGroup changes their group
                // during the loop.
                foreach (var index in RestrictionArray.TraverseIndex().Where(index => RestrictionArray[index].Group == group).ToList())
                    ShowNextGroup(index);
            }
            if (StartSettings.ActionHogMode == ActionHogMode.ActionWaste)
            {
                var wasteList = new List<ItemProgress>();
                while (wasteList.Count < StartSettings.ActionHogModeWasteCount && WasteQueue.Count > 0)
                    wasteList.Add(WasteQueue.Dequeue());
                foreach (var waste in wasteList)
                    waste.Visible = true;
                Add(new SetVisibleWasteHogFxProcess(wasteList));
            }
            // Only items still on the board and outside bubbles are moved.
            if (StartSettings.ShuffleHogMode == ShuffleHogMode.ShuffleAfterMatch)
            {
                var shuffleList = ItemProgressList.Where(item => !item.Picked && !item.Bubble).ToList();
                foreach (var item in shuffleList)
                    Place(item);
                Add(new ShuffleHogFxProcess(shuffleList));
            }
            // Checked last, so the win effects follow all of this match's effects. For example, 3
            // groups with 2 repeats win on the 6th matched pair.
            if (MatchedCopySet.Count == StartSettings.ItemGroupCount * StartSettings.TotalRepeat)
                Win();
        }

        /// <summary>
        /// The box shows the next waiting group that is not done, or nothing.
        /// </summary>
        private void SetNextGroup(RestrictionProgress box)
        {
            // Only groups at the front are skipped when done; a done group deeper in the queue is
            // dropped when it reaches the front.
            while (WaitingGroupQueue.Count > 0 && IsGroupDone(WaitingGroupQueue.Peek()))
                WaitingGroupQueue.Dequeue();
            box.Group = WaitingGroupQueue.Count > 0 ? WaitingGroupQueue.Dequeue() : -1;
            box.ItemTemplate = box.Group < 0 ? null : GroupTemplateList[box.Group];
            box.Timer = 0f;
        }

        private void ShowNextGroup(Index1<RestrictionSet> index)
        {
            // The hide effect is queued before the box changes, and the show effect after it,
            // carrying the new template.
            Add(new HideRestrictionHogFxProcess(index));
            SetNextGroup(RestrictionArray[index]);
            Add(new ShowRestrictionHogFxProcess(index, RestrictionArray[index].ItemTemplate));
        }

        public void UseHint()
        {
            // A hint is spent only in Gameplay and only if HintProgress.Use returns true.
            if (State != StateType.Gameplay || !HintProgress.Use())
                return;
            // Picks the first group that is not done and is currently shown, or -1 if there is
            // none.
            var group = StartSettings.ItemGroupCount.Traverse().FirstOrDefault(g => !IsGroupDone(g) && IsShownByBox(g), -1);
            if (group >= 0)
            {
                HintGroup = group;
                HintItemList.AddRange(ItemProgressList.Where(item => item.Group == group && CanPick(item)));
                Add(new HintFlashFxProcess(HintItemList.ToList(), true));
            }
            // The refresh is queued even when no group is flashed, since a hint was still spent.
            Add(new RefreshHintFxProcess());
        }

        private void StopHintFlash()
        {
            // The off effect is queued even when the list is empty, as Win and Lose call this
            // unconditionally.
            Add(new HintFlashFxProcess(HintItemList.ToList(), false));
            HintItemList.Clear();
            HintGroup = -1;
        }

        public void OnUpdate(float elapse)
        {
            if (State != StateType.Gameplay)
                return;
            // Iterates over a copy because records are removed inside the loop.
            foreach (var record in QueueRecordList.ToList())
            {
                record.OnUpdate(elapse);
                if (record.NeedToRemove())
                {
                    QueueRecordList.Remove(record);
                    // Hides every picked piece of the record's group and set copy.
                    var items = ItemProgressList.Where(item => item.Picked && item.Group == record.ItemProgress.Group && item.SetCopy == record.ItemProgress.SetCopy).ToList();
                    foreach (var item in items)
                        item.Visible = false;
                    Add(new HideQueueItemFxProcess(items));
                }
            }
            foreach (var index in RestrictionArray.TraverseIndex())
            {
                var box = RestrictionArray[index];
                if (box.Group < 0)
                    continue;
                box.Timer += elapse;
                // With a limit of 5 and frames of 0.5, the 10th frame reaches it.
                if (box.Timer >= StartSettings.RestrictionTimerS)
                {
                    box.Timer = 0f;
                    // A box keeps its group when no waiting group remains unfinished. Otherwise
                    // the group goes to the back of the queue, its selected pieces are dropped and
                    // the box shows the next group.
                    if (WaitingGroupQueue.Any(group => !IsGroupDone(group)))
                    {
                        WaitingGroupQueue.Enqueue(box.Group);
                        foreach (var selected in Selection.Where(selected => selected.Group == box.Group).ToList())
                            Select(selected, false);
                        ShowNextGroup(index);
                    }
                }
            }
            TimeLeft -= elapse;
            if (TimeLeft <= 0f)
            {
                TimeLeft = 0f;
                // Lose changes the state, so later updates return at the top.
                Lose();
            }
        }

        private void Win()
        {
            State = StateType.Win;
            StopHintFlash();
            // An unpicked star is hidden, while other visible unpicked items fly away.
            foreach (var item in ItemProgressList)
            {
                if (item.Star && !item.Picked)
                {
                    item.Visible = false;
                    Add(new HideStarFxProcess(item));
                }
                else if (item.Visible && !item.Picked)
                {
                    Add(new ItemFlyawayFxProcess(item.Index));
                }
            }
            Add(new StartFireworkFxProcess());
            Add(new ShowWinWindowFxProcess());
            // The next level is recorded and saved before the win window is dismissed.
            ProfileManager.MoveToNextLevel(StartSettings.LevelIndex);
            ProfileManager.Save();
        }

        private void Lose()
        {
            State = StateType.Lose;
            StopHintFlash();
            Add(new HideAllHogFxProcess());
            Add(new ShowLoseWindowFxProcess());
        }

        /// <summary>
        /// The instruction's OK starts the play, or goes on with it.
        /// </summary>
        public void HideInstruction()
        {
            if (State != StateType.Instruction)
                return;
            State = StateType.Gameplay;
            Add(new HideInstructionFxProcess());
        }

        public void ShowInstruction()
        {
            if (State != StateType.Gameplay)
                return;
            State = StateType.Instruction;
            Add(new ShowInstructionFxProcess());
        }

        /// <summary>
        /// The win window closes, then the profile's next level starts.
        /// </summary>
        public void OnWinOk()
        {
            if (State != StateType.Win)
                return;
            Add(new HideWinWindowFxProcess());
            // Reads the profile's level index when OK is pressed, after Win has called
            // MoveToNextLevel, and starts that level through a zero-delay timeout effect.
            Add(new TimeoutFxProcess(0f, new LevelStartTrigger(StateMachine, ProfileManager.CurrentProfile.LevelIndex)));
        }

        public void OnLoseOk()
        {
            if (State == StateType.Lose)
                StateMachine.StartHog(StartSettings.LevelIndex);
        }

        /// <summary>
        /// The cheat: every remaining set is matched at once.
        /// </summary>
        public void MatchAll()
        {
            if (State != StateType.Gameplay)
                return;
            foreach (var selected in Selection.ToList())
                Select(selected, false);
            foreach (var group in StartSettings.ItemGroupCount.Traverse())
            {
                foreach (var copy in StartSettings.TotalRepeat.Traverse())
                {
                    var items = new List<ItemProgress>();
                    // Gathers the pieces of each set copy greedily with Fits, ignoring box
                    // restrictions.
                    foreach (var item in ItemProgressList.Where(item => item.Group == group && item.SetCopy == copy && CanPick(item)))
                    {
                        if (Fits(items, item, StartSettings))
                            items.Add(item);
                    }
                    // A set copy that lacks a full set of pickable fitting pieces, such as one
                    // already matched, is skipped.
                    if (items.Count < SlotCount)
                        continue;
                    // Bubbles are popped first so that every matched piece is free.
                    foreach (var item in items.Where(item => item.Bubble))
                    {
                        item.Bubble = false;
                        Add(new BurstBubbleFxProcess(item));
                    }
                    Match(items);
                }
            }
        }
    }
}
