/*
 * A settings button that opens and closes a settings window, and the window itself with sound and
 * music toggles and a back button. The window starts inactive. Each click of the settings button
 * flips Opened and shows or hides the window through WindowPanelGui's fade. The back button gets
 * its action only through SetListener. OnUpdate must run each frame so the buttons and the fade
 * move.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// The settings button and the window it opens and closes.
    /// </summary>
    public class SettingsPanelGui : GameObjectGui
    {
        public interface IListener
        {
            void OnMainMenuButtonClick();
        }

        private readonly AnimButtonGui SettingsButton;
        private readonly SettingsWindowPanelGui SettingsWindow;
        /// <summary>
        /// Records what the button last asked for, not whether the fade has finished. It starts
        /// false to match the window's inactive start.
        /// </summary>
        private bool Opened;

        private SettingsPanelGui(SettingsWindowPanelGui.StateType stateType, SettingsManager settingsManager, ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            SettingsButton = new AnimButtonGui(GetChild("SettingsButton"));
            SettingsWindow = new SettingsWindowPanelGui(stateType, settingsManager, localizer, GetChild("SettingsWindow"));
            SettingsButton.SetClickAction(() =>
            {
                Opened = !Opened;
                SettingsWindow.SetVisible(Opened);
            }, SoundType.button);
        }

        public static SettingsPanelGui Find(SettingsWindowPanelGui.StateType stateType, IStateMachine stateMachine, ApplicationConfig applicationConfig, SettingsManager settingsManager, CursorManager cursorManager, AssetBundleManager assetBundleManager, ILocalizer localizer)
        {
            return new SettingsPanelGui(stateType, settingsManager, localizer, RenderHelper.Find("SettingsPanelGui"));
        }

        public void SetListener(IListener listener)
        {
            // The back button belongs to the window, but its action is set here from the panel's
            // listener.
            SettingsWindow.BackButton.SetClickAction(listener.OnMainMenuButtonClick, SoundType.button);
        }

        public void RefreshLocalization()
        {
            SettingsWindow.RefreshLocalization();
        }

        public void OnUpdate(float elapse)
        {
            SettingsButton.OnUpdate(elapse);
            SettingsWindow.OnUpdate(elapse);
        }
    }

    /// <summary>
    /// The settings window: the sound and music switches and the back button its state type
    /// names.
    /// </summary>
    public class SettingsWindowPanelGui : WindowPanelGui
    {
        public enum StateType
        {
            MainMenuBackButton
        }

        public readonly AnimButtonGui BackButton;
        private readonly TextGui BackText;
        private readonly AnimButtonGui SoundButton;
        private readonly AnimButtonGui MusicButton;
        private readonly ILocalizer Localizer;

        public SettingsWindowPanelGui(StateType stateType, SettingsManager settingsManager, ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            // The back button is the window child whose name equals the enum value's name, so each
            // StateType value needs a child of exactly that name.
            BackButton = new AnimButtonGui(GetChild(stateType.ToString()));
            BackText = new TextGui(RenderHelper.GetChild(BackButton.GameObject, "Text"));
            SoundButton = new AnimButtonGui(GetChild("SoundButton"));
            // Each toggle reads the current switch and writes its inverse. The on/off state lives
            // in SettingsManager, and through it SoundManager, not in the buttons.
            SoundButton.SetClickAction(() => settingsManager.SoundEnabled = !settingsManager.SoundEnabled, SoundType.button);
            MusicButton = new AnimButtonGui(GetChild("MusicButton"));
            MusicButton.SetClickAction(() => settingsManager.MusicEnabled = !settingsManager.MusicEnabled, SoundType.button);
            // Starts inactive whatever visibility the base was given; SetVisible(true) activates
            // it again before fading in.
            SetActive(false);
        }

        public void RefreshLocalization()
        {
            BackText.SetText(Localizer.GetLocalizedText(LocalizedTextType.MainMenu));
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            BackButton.OnUpdate(elapse);
            SoundButton.OnUpdate(elapse);
            MusicButton.OnUpdate(elapse);
        }
    }
}
