/*
 * A single tooltip panel that starts inactive. Show sets its text, places it at the target
 * object's world position and activates it. Hide deactivates it.
 */
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// The tooltip the state machine shows beside the object under the pointer.
    /// </summary>
    public class TooltipPanelGui : GameObjectGui
    {
        private readonly TextGui Text;

        private TooltipPanelGui(GameObject gameObject)
            : base(gameObject)
        {
            Text = new TextGui(GetChild("Text"));
            SetActive(false);
        }

        public static TooltipPanelGui Find()
        {
            return new TooltipPanelGui(RenderHelper.Find("TooltipPanelGui"));
        }

        public void Show(string text, GameObject target)
        {
            Text.SetText(text);
            // Takes the target's world position itself, with no offset.
            GameObject.transform.position = target.transform.position;
            SetActive(true);
        }

        public void Hide()
        {
            SetActive(false);
        }
    }
}
