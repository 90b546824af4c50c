/*
 * The window shown when a level is won: a localized message, the current profile's score and an OK
 * button whose action comes from the listener. It starts inactive and fades through
 * WindowPanelGui. Show reads the score at the moment it opens, so the score should be final before
 * Show is called. OnUpdate must run each frame for the fade and the button.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// Level-completed panel with a message, the profile's score and one OK button.
    /// </summary>
    public class WinWindowPanelGui : WindowPanelGui
    {
        public interface IListener
        {
            void OnWinPanelOkButtonClick();
        }

        private readonly ProfileManager ProfileManager;
        private readonly ILocalizer Localizer;
        private readonly TextGui MessageText;
        private readonly TextGui ScoreText;
        private readonly AnimButtonGui OkButton;

        private WinWindowPanelGui(ProfileManager profileManager, ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            ProfileManager = profileManager;
            Localizer = localizer;
            MessageText = new TextGui(GetChild("MessageText"));
            ScoreText = new TextGui(GetChild("ScoreText"));
            OkButton = new AnimButtonGui(GetChild("OkButton"));
            SetActive(false);
        }

        public static WinWindowPanelGui Find(ProfileManager profileManager, ILocalizer localizer)
        {
            return new WinWindowPanelGui(profileManager, localizer, RenderHelper.Find("WinWindowPanelGui"));
        }

        public void RefreshLocalization()
        {
            MessageText.SetText(Localizer.GetLocalizedText(LocalizedTextType.YouCompletedThisLevel));
        }

        public void SetListener(IListener listener)
        {
            // The OK click plays SoundType.VoiceButton1 rather than the plain button sound the
            // settings buttons use.
            OkButton.SetClickAction(listener.OnWinPanelOkButtonClick, SoundType.VoiceButton1);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
        }

        public IProcessStatus Show()
        {
            // The score is read only here, so changes made after Show do not appear until the next
            // Show.
            ScoreText.SetText(ProfileManager.CurrentProfile.Score.ToString());
            return SetVisible(true);
        }

        public IProcessStatus Hide()
        {
            return SetVisible(false);
        }
    }
}
