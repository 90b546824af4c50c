/*
 * A panel faded through its CanvasGroup alpha by a MoveableBool. SetVisible(true) activates the
 * object and fades in. OnUpdate copies the value to the alpha each frame, and deactivates the
 * object once the value reaches zero.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// A panel that fades in and out through its CanvasGroup; it is active while not fully
    /// hidden.
    /// </summary>
    public class WindowPanelGui : GameObjectGui
    {
        private readonly CanvasGroup CanvasGroup;
        private readonly MoveableBool Visible;

        public WindowPanelGui(GameObject gameObject, bool visible = false)
            : base(gameObject)
        {
            // The object must carry a CanvasGroup; without one, the alpha writes fail.
            CanvasGroup = gameObject.GetComponent<CanvasGroup>();
            Visible = new MoveableBool(visible);
            Visible.SetSpeed(4f);
            // Alpha is set at once so a panel built hidden does not show before its first update.
            CanvasGroup.alpha = Visible.ValueFloat;
        }

        public IProcessStatus SetVisible(bool visible)
        {
            // The object is activated first so it is shown while fading in. Hiding leaves it
            // active until OnUpdate sees the value at zero.
            if (visible)
                SetActive(true);
            return Visible.SetWithProcessStatus(visible);
        }

        public virtual void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            CanvasGroup.alpha = Visible.ValueFloat;
            if (Visible.IsZero() && GameObject.activeSelf)
                SetActive(false);
        }
    }
}
