/*
 * Defines the effect steps a level's progress queues. Each class carries only the data its
 * matching render reads when the step starts. Items and item lists are stored as the references
 * passed in, so a render sees their state when it runs, not when the step was made; the shuffle
 * step relies on this. Steps without fields act as signals. Only the timeout and pick steps accept
 * a trigger.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class TimeoutFxProcess : FxProcess
    {
        /// <summary>
        /// Time is compared against the sum of the elapse values passed to the update, so it uses
        /// the same unit.
        /// </summary>
        public readonly float Time;

        public TimeoutFxProcess(float time, IFxProcessTrigger trigger = null)
            : base(trigger)
        {
            Time = time;
        }
    }

    public class HideQueueItemFxProcess : FxProcess
    {
        /// <summary>
        /// Each of these items is stopped on the conveyor, hidden and removed from it.
        /// </summary>
        public readonly List<ItemProgress> Items;

        public HideQueueItemFxProcess(List<ItemProgress> items)
        {
            Items = items;
        }
    }

    public class SetCounterHogFxProcess : FxProcess
    {
        /// <summary>
        /// Count is handed to the counter panel unchanged.
        /// </summary>
        public readonly int Count;

        public SetCounterHogFxProcess(int count)
        {
            Count = count;
        }
    }

    public class SetScoreHogFxProcess : FxProcess
    {
        /// <summary>
        /// Score is the new total for the score panel. Points and Position go to the floating score
        /// shown at that spot.
        /// </summary>
        public readonly int Score;
        public readonly int Points;
        public readonly Vector3 Position;

        public SetScoreHogFxProcess(int score, int points, Vector3 position)
        {
            Score = score;
            Points = points;
            Position = position;
        }
    }

    public class SelectHogFxProcess : FxProcess
    {
        public readonly ItemProgress Item;
        /// <summary>
        /// True selects the item; false clears the selection.
        /// </summary>
        public readonly bool Selected;

        public SelectHogFxProcess(ItemProgress item, bool selected)
        {
            Item = item;
            Selected = selected;
        }
    }

    /// <summary>
    /// The pieces of a split set join onto the first.
    /// </summary>
    public class CombineHogFxProcess : FxProcess
    {
        /// <summary>
        /// The list must hold at least one item; the first is the anchor the others join.
        /// </summary>
        public readonly List<ItemProgress> Items;

        public CombineHogFxProcess(List<ItemProgress> items)
        {
            Items = items;
        }
    }

    /// <summary>
    /// The set's items still shown play their match.
    /// </summary>
    public class PickHogFxProcess : FxProcess
    {
        public readonly List<ItemProgress> Items;

        /// <summary>
        /// The trigger fires when the step is dequeued: after Execute and before its render is
        /// built.
        /// </summary>
        public PickHogFxProcess(List<ItemProgress> items, IFxProcessTrigger trigger)
            : base(trigger)
        {
            Items = items;
        }
    }

    public class HideHogFxProcess : FxProcess
    {
        public readonly ItemProgress Item;

        public HideHogFxProcess(ItemProgress item)
        {
            Item = item;
        }
    }

    public class HideRestrictionHogFxProcess : FxProcess
    {
        /// <summary>
        /// The index is passed to GridManager.HideRestriction.
        /// </summary>
        public readonly Index1<RestrictionSet> RestrictionIndex;

        public HideRestrictionHogFxProcess(Index1<RestrictionSet> restrictionIndex)
        {
            RestrictionIndex = restrictionIndex;
        }
    }

    public class ShowRestrictionHogFxProcess : FxProcess
    {
        public readonly Index1<RestrictionSet> RestrictionIndex;
        /// <summary>
        /// The template is passed with the index to GridManager.ShowRestriction.
        /// </summary>
        public readonly ItemTemplate ItemTemplate;

        public ShowRestrictionHogFxProcess(Index1<RestrictionSet> restrictionIndex, ItemTemplate itemTemplate)
        {
            RestrictionIndex = restrictionIndex;
            ItemTemplate = itemTemplate;
        }
    }

    public class SetVisibleWasteHogFxProcess : FxProcess
    {
        /// <summary>
        /// These items are faded in; this step hides nothing.
        /// </summary>
        public readonly List<ItemProgress> Items;

        public SetVisibleWasteHogFxProcess(List<ItemProgress> items)
        {
            Items = items;
        }
    }

    /// <summary>
    /// Starts the flash of the items, or stops it.
    /// </summary>
    public class HintFlashFxProcess : FxProcess
    {
        public readonly List<ItemProgress> Items;
        public readonly bool Flash;

        public HintFlashFxProcess(List<ItemProgress> items, bool flash)
        {
            Items = items;
            Flash = flash;
        }
    }

    /// <summary>
    /// Carries no data; its render re-reads the hint count, which comes from the profile.
    /// </summary>
    public class RefreshHintFxProcess : FxProcess
    {
    }

    public class PickStarFxProcess : FxProcess
    {
        public readonly ItemProgress Star;

        public PickStarFxProcess(ItemProgress star)
        {
            Star = star;
        }
    }

    public class HideStarFxProcess : FxProcess
    {
        public readonly ItemProgress Star;

        public HideStarFxProcess(ItemProgress star)
        {
            Star = star;
        }
    }

    public class ShowLoseWindowFxProcess : FxProcess
    {
    }

    public class ShowWinWindowFxProcess : FxProcess
    {
    }

    public class HideWinWindowFxProcess : FxProcess
    {
    }

    /// <summary>
    /// Its render starts the fireworks through the effect manager.
    /// </summary>
    public class StartFireworkFxProcess : FxProcess
    {
    }

    public class InitHogFxProcess : FxProcess
    {
    }

    public class HideAllHogFxProcess : FxProcess
    {
    }

    public class ClickBlockerFxProcess : FxProcess
    {
        public readonly ItemProgress Item;

        public ClickBlockerFxProcess(ItemProgress item)
        {
            Item = item;
        }
    }

    public class ShowInstructionFxProcess : FxProcess
    {
    }

    public class HideInstructionFxProcess : FxProcess
    {
    }

    public class ItemFlyawayFxProcess : FxProcess
    {
        /// <summary>
        /// Index is passed unchanged to GridManager.FlyAway.
        /// </summary>
        public readonly int Index;

        public ItemFlyawayFxProcess(int index)
        {
            Index = index;
        }
    }

    /// <summary>
    /// The items move to the positions and rotations their progress now holds.
    /// </summary>
    public class ShuffleHogFxProcess : FxProcess
    {
        /// <summary>
        /// Positions, layers and rotations are read from these items when the render starts, so the
        /// progress must have set them by then.
        /// </summary>
        public readonly List<ItemProgress> Items;

        public ShuffleHogFxProcess(List<ItemProgress> items)
        {
            Items = items;
        }
    }

    public class BurstBubbleFxProcess : FxProcess
    {
        public readonly ItemProgress Item;

        public BurstBubbleFxProcess(ItemProgress item)
        {
            Item = item;
        }
    }

    public class SpawnBubbleFxProcess : FxProcess
    {
        public readonly ItemProgress Item;
        /// <summary>
        /// Speed is handed to the item's SpawnBubble call.
        /// </summary>
        public readonly Vector3 Speed;

        public SpawnBubbleFxProcess(ItemProgress item, Vector3 speed)
        {
            Item = item;
            Speed = speed;
        }
    }
}
