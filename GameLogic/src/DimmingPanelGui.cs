/*
 * Finds two full-screen panels in the scene by name and exposes their transitions as statuses a
 * caller can wait on. The plain dimming panel starts inactive and can be shown and hidden. The
 * black panel starts active and can only be hidden.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The dimming panel behind a window.
    /// </summary>
    public class DimmingPanelGui : WindowPanelGui
    {
        private DimmingPanelGui(GameObject gameObject)
            : base(gameObject)
        {
            SetActive(false);
        }

        public static DimmingPanelGui Find()
        {
            // The object named DimmingPanelGui is looked up and deactivated as soon as it is
            // wrapped.
            return new DimmingPanelGui(RenderHelper.Find("DimmingPanelGui"));
        }

        public IProcessStatus Show()
        {
            return SetVisible(true);
        }

        public IProcessStatus Hide()
        {
            return SetVisible(false);
        }
    }

    /// <summary>
    /// The black panel a state fades in from: it starts shown.
    /// </summary>
    public class BlackDimmingPanelGui : WindowPanelGui
    {
        private BlackDimmingPanelGui(GameObject gameObject)
            : base(gameObject, true)
        {
            SetActive(true);
        }

        public static BlackDimmingPanelGui Find()
        {
            return new BlackDimmingPanelGui(RenderHelper.Find("BlackDimmingPanelGui"));
        }

        public IProcessStatus Hide()
        {
            return SetVisible(false);
        }
    }
}
