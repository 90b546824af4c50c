/*
 * State of each item on the board: where it sits, how it is scaled and rotated, which group, set
 * copy and slot it fills, and whether it has been picked or selected. ItemInfo carries the
 * template, the colour info and the four parameter values taken from a combination; ItemColorInfo
 * pairs a monochrome flag with a hue colour.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// One item of the board. Group is -1 for items that belong to no group (blockers, waste,
    /// filler, the star).
    /// </summary>
    public class ItemProgress
    {
        public readonly HogProgress HogProgress;
        public readonly ItemInfo ItemInfo;
        public readonly int Index;
        public int Layer;
        /// <summary>
        /// Hog-centre x and y; z is 0.
        /// </summary>
        public Vector3 Position;
        public float Rotation;
        public readonly Vector2 Scale;
        public bool Visible = true;
        public bool Bubble;

        public readonly int Group = -1;
        public readonly int SetCopy;
        public readonly ParamValueVariant Slot;
        public readonly bool Star;
        public bool Picked;
        public bool Selected;

        /// <summary>
        /// For items outside any group: Group stays -1, SetCopy 0 and Slot at its default.
        /// </summary>
        public ItemProgress(HogProgress hogProgress, ItemInfo itemInfo, int index, Vector2 scale, bool star = false)
        {
            HogProgress = hogProgress;
            ItemInfo = itemInfo;
            Index = index;
            Scale = scale;
            Star = star;
        }

        /// <summary>
        /// Grouped items always get a scale of 200 by 200.
        /// </summary>
        public ItemProgress(HogProgress hogProgress, ItemInfo itemInfo, int index, int group, int setCopy, ParamValueVariant slot)
            : this(hogProgress, itemInfo, index, new Vector2(200f, 200f))
        {
            Group = group;
            SetCopy = setCopy;
            Slot = slot;
        }
    }

    public class ItemInfo
    {
        public readonly ItemTemplate ItemTemplate;
        public readonly ItemColorInfo ItemColorInfo;
        public readonly ParamValueVariant SplitValue;
        public readonly ParamValueVariant MirrorValue;
        public readonly ParamValueVariant SizeValue;
        public readonly ParamValueVariant ColorValue;
        /// <summary>
        /// Cleared for the pieces of a set copy that stay on the board once the copy is matched.
        /// </summary>
        public bool Pickable;

        /// <summary>
        /// Copies the split, mirror, size and colour values out of the combination; after
        /// construction only Pickable can be changed.
        /// </summary>
        public ItemInfo(ItemTemplate itemTemplate, ItemColorInfo itemColorInfo, HogItemCombination combination, bool pickable)
        {
            ItemTemplate = itemTemplate;
            ItemColorInfo = itemColorInfo;
            SplitValue = combination.SplitParamValueVariant;
            MirrorValue = combination.MirrorParamValueVariant;
            SizeValue = combination.SizeParamValueVariant;
            ColorValue = combination.ColorParamValueVariant;
            Pickable = pickable;
        }
    }

    public class ItemColorInfo
    {
        public readonly bool IsMonochrome;
        public readonly Color HueColor;

        public ItemColorInfo(bool isMonochrome, Color hueColor)
        {
            IsMonochrome = isMonochrome;
            HueColor = hueColor;
        }
    }
}
