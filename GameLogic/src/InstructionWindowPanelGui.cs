/*
 * Instruction window for a level: finds the panel object in the scene, fills its mode and task
 * texts from the start settings through the localizer, and forwards OK clicks to a listener. It
 * starts hidden, Show and Hide switch its visibility, and OnUpdate must keep being called for the
 * OK button to animate.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The level's task: the gameplay mode's name and what to find, with one OK button.
    /// </summary>
    public class InstructionWindowPanelGui : WindowPanelGui
    {
        public interface IListener
        {
            void OnInstructionPanelOkButtonClick();
        }

        private readonly HogStartSettings HogStartSettings;
        private readonly GameplayMode GameplayMode;
        private readonly ILocalizer Localizer;
        private readonly TextGui ModeText;
        private readonly TextGui TaskText;
        private readonly AnimButtonGui OkButton;

        /// <summary>
        /// Hidden as soon as it is built, so the window stays off until Show is called.
        /// </summary>
        private InstructionWindowPanelGui(HogStartSettings hogStartSettings, GameplayMode gameplayMode, ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            HogStartSettings = hogStartSettings;
            GameplayMode = gameplayMode;
            Localizer = localizer;
            ModeText = new TextGui(GetChild("ModeText"));
            TaskText = new TextGui(GetChild("TaskText"));
            OkButton = new AnimButtonGui(GetChild("OkButton"));
            SetActive(false);
        }

        public static InstructionWindowPanelGui Find(HogStartSettings hogStartSettings, GameplayMode gameplayMode, ILocalizer localizer)
        {
            return new InstructionWindowPanelGui(hogStartSettings, gameplayMode, localizer, RenderHelper.Find("InstructionWindowPanelGui"));
        }

        /// <summary>
        /// The texts stay unset until this runs, and it can be called again to pick up a changed
        /// language; Expert mode gets the Expert label, every other mode gets Normal.
        /// </summary>
        public void RefreshLocalization()
        {
            ModeText.SetText(Localizer.GetLocalizedText(GameplayMode == GameplayMode.Expert ? LocalizedTextType.Expert : LocalizedTextType.Normal));
            TaskText.SetText(Localizer.GetLocalizedText(GetTask(HogStartSettings.SetHogMode)));
        }

        /// <summary>
        /// Maps the set mode to the task text, so Pair gives FindPairs; any value other than the
        /// four listed throws ImpossibleCaseException.
        /// </summary>
        private static LocalizedTextType GetTask(ParamVariant setHogMode)
        {
            switch (setHogMode)
            {
                case ParamVariant.Single:
                    return LocalizedTextType.FindItems;
                case ParamVariant.Pair:
                    return LocalizedTextType.FindPairs;
                case ParamVariant.Triple:
                    return LocalizedTextType.FindTriples;
                case ParamVariant.Quad:
                    return LocalizedTextType.FindQuads;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// The OK click action is only set here, and each click also plays the VoiceButton1 sound.
        /// </summary>
        public void SetListener(IListener listener)
        {
            OkButton.SetClickAction(listener.OnInstructionPanelOkButtonClick, SoundType.VoiceButton1);
        }

        /// <summary>
        /// The OK button is updated only from here, so it animates only while the owner keeps
        /// calling this.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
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
}
