/*
 * Draws one restriction box. Show swaps the box's item for a new one, built from the template with
 * the shared material. OnUpdate moves a visibility value that becomes the item's alpha, tinted
 * green for a box made in Green mode. Show and Hide return the process status of that visibility
 * change, so callers can wait for it. OnUpdate must run each frame for the change to move.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// A restriction box: it shows its group's template as an item from the shared material,
    /// green-tinted in Green mode, and fades when its group changes.
    /// </summary>
    public class RestrictionProgressRender
    {
        public readonly RestrictionProgress RestrictionProgress;

        private readonly GameObject BoxObject;
        private readonly bool Green;
        private readonly IMaterialStorage MaterialStorage;
        /// <summary>
        /// Starts hidden (false). Its float value is the item's alpha on every update.
        /// </summary>
        private readonly MoveableBool Visible = new MoveableBool(false);
        private Item Item;

        public RestrictionProgressRender(RestrictionProgress restrictionProgress, GameObject boxObject, bool green, IMaterialStorage materialStorage)
        {
            RestrictionProgress = restrictionProgress;
            BoxObject = boxObject;
            Green = green;
            MaterialStorage = materialStorage;
            Visible.SetSpeed(4f);
        }

        public void SetVisible(bool visible)
        {
            BoxObject.SetActive(visible);
        }

        /// <summary>
        /// A null template leaves the box empty.
        /// </summary>
        public IProcessStatus Show(ItemTemplate itemTemplate)
        {
            // The old item is destroyed at once. Visible is not reset, so a replacement shown
            // while the box is already visible appears at the current alpha rather than starting
            // again from zero.
            if (Item != null)
                Item.Destroy();
            Item = null;
            if (itemTemplate == null)
                return Visible.SetWithProcessStatus(false);
            Item = new Item(itemTemplate, false, BoxObject.transform, "BoxItem", MaterialStorage.GetSharedMaterial(itemTemplate.TextureName, false));
            Item.Transform.localPosition = new Vector3(0f, 0f, 0f);
            // The item sits at the box's centre, scaled up 100 in x and y. Its collider is turned
            // off so the box item cannot be hit.
            Item.Transform.localScale = new Vector3(100f, 100f, 1f);
            Item.SetColliderEnable(false);
            // Applies the tint and current alpha to the new item before the next frame's update
            // reaches it.
            OnUpdate(0f);
            return Visible.SetWithProcessStatus(true);
        }

        public IProcessStatus Hide()
        {
            return Visible.SetWithProcessStatus(false);
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            if (Item != null)
                Item.SetModulateColor(Green ? new Color(0.5f, 1f, 0.5f, Visible.ValueFloat) : new Color(1f, 1f, 1f, Visible.ValueFloat));
        }
    }
}
