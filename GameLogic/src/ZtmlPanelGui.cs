using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The dimming panel behind a window.
    /// </summary>
    public class ZtmlPanelGui : WindowPanelGui
    {
        private ZtmlPanelGui(GameObject gameObject)
            : base(gameObject)
        {
            SetActive(false);
        }

        public static ZtmlPanelGui Find()
        {
            return new ZtmlPanelGui(RenderHelper.Find("ZtmlPanelGui"));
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
    public class BlackZtmlPanelGui : WindowPanelGui
    {
        private BlackZtmlPanelGui(GameObject gameObject)
            : base(gameObject, true)
        {
            SetActive(true);
        }

        public static BlackZtmlPanelGui Find()
        {
            return new BlackZtmlPanelGui(RenderHelper.Find("BlackZtmlPanelGui"));
        }

        public IProcessStatus Hide()
        {
            return SetVisible(false);
        }
    }
}
