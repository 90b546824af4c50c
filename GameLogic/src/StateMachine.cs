/*
 * The engine's entry component. Start builds the shared data and the tooltip, then starts the
 * current profile's level through StartHog. StartHog clears the old board objects, makes a
 * HogState from the level's start settings, enters it, applies its texts and music, and asks its
 * black dimming panel to hide. Update then drives the state and that panel each frame. Tooltip
 * requests from states go through this component.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// The component the engine runs: it starts the profile's level and runs the current state.
    /// </summary>
    public class StateMachine : MonoBehaviour, IStateMachine
    {
        private StateMachineData StateMachineData;
        private State State;
        private BlackDimmingPanelGui BlackDimmingPanelGui;
        private TooltipPanelGui TooltipPanelGui;

        private void Start()
        {
            StateMachineData = new StateMachineData();
            TooltipPanelGui = TooltipPanelGui.Find();
            // Start runs before the first Update, so State and BlackDimmingPanelGui are set before
            // Update reads them.
            StartHog(StateMachineData.ProfileManager.CurrentProfile.LevelIndex);
        }

        /// <summary>
        /// The previous level's board goes, and the level starts from its black panel.
        /// </summary>
        public void StartHog(Index2<LevelSet> levelIndex)
        {
            // Removes a previous level's board objects by name. Unity's Destroy takes effect at
            // the end of the frame, after the new state below is built.
            Destroy(GameObject.Find("HogCenter"));
            Destroy(GameObject.Find("PipelineGameobject/ItemContainer"));
            State = new HogState(StateMachineData.Data.LevelDatabase.GetStartSettings(levelIndex), StateMachineData, this);
            State.OnEnter(AnimationTriggerType.Show, AnimationTriggerType.Show, AnimationTriggerType.Show);
            State.RefreshLocalization();
            SoundManager.Instance.PlayMusic(State.GetMusicType());
            BlackDimmingPanelGui = State.GetBlackDimmingPanelGui();
            // Hide is only requested here; the panel is advanced each frame in Update.
            BlackDimmingPanelGui.Hide();
        }

        private void Update()
        {
            State.OnUpdate(Time.deltaTime);
            BlackDimmingPanelGui.OnUpdate(Time.deltaTime);
        }

        private void OnGUI()
        {
            // Unity calls OnGUI for each GUI event, which can be more than once a frame, so
            // OnCheatGui may run several times between Updates.
            State.OnCheatGui();
        }

        public void ShowTooltipPanel(LocalizedTextType type, GameObject gameObject)
        {
            TooltipPanelGui.Show(StateMachineData.GetLocalizedText(type), gameObject);
        }

        public void HideTooltipPanel()
        {
            TooltipPanelGui.Hide();
        }
    }
}
