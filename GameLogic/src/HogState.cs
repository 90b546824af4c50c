/*
 * Runs the hog gameplay screen as one state of the state machine. The constructor finds the GUI
 * panels in the scene and builds progress, grid, fireworks, pipeline, effects and the controller,
 * in that order. Each object receives the ones built before it. Last, it registers the controller
 * as the listener of the grid and the panels, so their events reach it. Each frame it forwards the
 * elapsed time to the effects, the grid and then the controller. Localization and cheat GUI calls
 * go to the controller too.
 */
using DataBaseLib;
using System;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class HogState : State, IHogState
    {
        private readonly HogController Controller;
        private readonly HogStartSettings StartSettings;
        private readonly LoseWindowPanelGui LoseWindowPanelGui;
        private readonly WinWindowPanelGui WinWindowPanelGui;
        private readonly InstructionWindowPanelGui InstructionWindowPanelGui;
        private readonly SettingsPanelGui SettingsPanelGui;
        private readonly DimmingPanelGui DimmingPanelGui;
        private readonly BlackDimmingPanelGui BlackDimmingPanelGui;
        private readonly HogGridManager GridManager;
        private readonly HogFxManager FxManager;
        private readonly HogProgress Progress;
        private readonly HogSceneHierarchy SceneHierarchy;
        private readonly FireworkManager FireworkManager;
        private readonly ScoreContainerGui ScoreContainerGui;
        private readonly PipelineController PipelineController;

        public HogState(HogStartSettings hogStartSettings, StateMachineData stateMachineData, IStateMachine stateMachine)
            : base(stateMachineData, stateMachine)
        {
            // The hierarchy is built first because ScoreContainerGui, the grid, the fireworks and
            // the controller all take it or its HogCenter.
            SceneHierarchy = new HogSceneHierarchy();
            LoseWindowPanelGui = LoseWindowPanelGui.Find(stateMachineData);
            WinWindowPanelGui = WinWindowPanelGui.Find(stateMachineData.ProfileManager, stateMachineData);
            // The instruction panel is built from the level's start settings and the current
            // profile's gameplay mode.
            InstructionWindowPanelGui = InstructionWindowPanelGui.Find(hogStartSettings, stateMachineData.ProfileManager.CurrentProfile.GameplayMode, stateMachineData);
            BlackDimmingPanelGui = BlackDimmingPanelGui.Find();
            SettingsPanelGui = SettingsPanelGui.Find(SettingsWindowPanelGui.StateType.MainMenuBackButton, stateMachine, stateMachineData.ApplicationConfig, stateMachineData.SettingsManager, stateMachineData.CursorManager, stateMachineData.AssetBundleManager, stateMachineData);
            ScoreContainerGui = ScoreContainerGui.Find(SceneHierarchy, stateMachineData);
            DimmingPanelGui = GameLogic.DimmingPanelGui.Find();

            // Progress gets this state as its last argument, before GridManager, the controller
            // and the other fields below are assigned. SyncScore depends only on the base
            // StateMachineData, so it works this early.
            Progress = new HogProgress(hogStartSettings, stateMachineData.ProfileManager.CurrentProfile.GameplayMode, stateMachineData.Data.ItemDatabase, stateMachineData.ProfileManager, stateMachine, this);
            GridManager = new HogGridManager(stateMachineData, stateMachineData.AssetBundleManager, stateMachine, Progress, SceneHierarchy);
            // Fireworks are attached to the HogCenter object from the scene hierarchy.
            FireworkManager = new FireworkManager(SceneHierarchy.HogCenter, -18);
            PipelineController = new PipelineController(Progress, GridManager.PipelineGameobject);
            FxManager = new HogFxManager(GridManager, LoseWindowPanelGui, WinWindowPanelGui, FireworkManager, DimmingPanelGui, InstructionWindowPanelGui, ScoreContainerGui, PipelineController);
            StartSettings = hogStartSettings;
            // The controller is built last because it takes nearly every object created above.
            // Reordering these lines would pass fields that are still null.
            Controller = new HogController(LoseWindowPanelGui, WinWindowPanelGui, InstructionWindowPanelGui, SettingsPanelGui, ScoreContainerGui, PipelineController, DimmingPanelGui, stateMachine, stateMachineData, StateMachineData.ProfileManager, SceneHierarchy, GridManager, Progress, FxManager, FireworkManager);

            // Listeners are set only once the controller exists. Events from the grid and panels
            // before this point have no receiver.
            GridManager.SetListener(Controller);
            LoseWindowPanelGui.SetListener(Controller);
            WinWindowPanelGui.SetListener(Controller);
            InstructionWindowPanelGui.SetListener(Controller);
            SettingsPanelGui.SetListener(Controller);
        }

        /// <summary>
        /// The order is fixed: effects, then grid, then controller, all with the same elapsed
        /// value.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            FxManager.OnUpdate(elapse);
            GridManager.OnUpdate(elapse);
            Controller.OnUpdate(elapse);
        }

        public override void RefreshLocalization()
        {
            Controller.RefreshLocalization();
        }

        /// <summary>
        /// Left empty on purpose. All setup happens in the constructor, and the three animation
        /// triggers are ignored.
        /// </summary>
        public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation)
        {
        }

        public override bool OnCheatGui()
        {
            return Controller.OnCheatGui();
        }

        public override BlackDimmingPanelGui GetBlackDimmingPanelGui()
        {
            return BlackDimmingPanelGui;
        }

        /// <summary>
        /// This state always asks for the gameplay music.
        /// </summary>
        public override MusicType GetMusicType()
        {
            return MusicType.Gameplay;
        }

        /// <summary>
        /// Forwards to StateMachineData. This is the method Progress can reach through the
        /// IHogState it was given.
        /// </summary>
        public void SyncScore()
        {
            StateMachineData.SyncScore();
        }
    }
}
