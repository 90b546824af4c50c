/*
 * Connects one level's input, panels and progress. On each update it runs drag input, then the
 * progress, then moves the effect steps the progress queued into the effect manager, and then
 * updates the conveyor and the panels. Button and drag callbacks arrive through the listener
 * interfaces and become calls on the progress. Hit testing casts a ray from the scene camera and
 * keeps only shown items that pass their own click check.
 */
using System.Linq;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// Joins the level: turns input and panel clicks into progress calls, hands the progress's
    /// effect steps to the effect manager, and updates the drag input, the conveyor and the panels.
    /// </summary>
    public class HogController : HogGridManager.IListener, LoseWindowPanelGui.IListener, WinWindowPanelGui.IListener, InstructionWindowPanelGui.IListener, SettingsPanelGui.IListener, HogDragController.IListener
    {
        private readonly LoseWindowPanelGui LoseWindowPanelGui;
        private readonly WinWindowPanelGui WinWindowPanelGui;
        private readonly InstructionWindowPanelGui InstructionWindowPanelGui;
        private readonly SettingsPanelGui SettingsPanelGui;
        private readonly ScoreContainerGui ScoreContainerGui;
        private readonly PipelineController PipelineController;
        private readonly DimmingPanelGui DimmingPanelGui;
        private readonly StateMachineData StateMachineData;
        private readonly HogSceneHierarchy SceneHierarchy;
        private readonly HogGridManager GridManager;
        private readonly HogProgress Progress;
        private readonly HogFxManager FxManager;
        private readonly HogDragController DragController;

        public HogController(LoseWindowPanelGui loseWindowPanelGui, WinWindowPanelGui winWindowPanelGui, InstructionWindowPanelGui instructionWindowPanelGui, SettingsPanelGui settingsPanelGui, ScoreContainerGui scoreContainerGui, PipelineController pipelineController, DimmingPanelGui dimmingPanelGui, IStateMachine stateMachine, StateMachineData stateMachineData, ProfileManager profileManager, HogSceneHierarchy sceneHierarchy, HogGridManager gridManager, HogProgress progress, HogFxManager fxManager, FireworkManager fireworkManager)
        {
            LoseWindowPanelGui = loseWindowPanelGui;
            WinWindowPanelGui = winWindowPanelGui;
            InstructionWindowPanelGui = instructionWindowPanelGui;
            SettingsPanelGui = settingsPanelGui;
            ScoreContainerGui = scoreContainerGui;
            PipelineController = pipelineController;
            DimmingPanelGui = dimmingPanelGui;
            StateMachineData = stateMachineData;
            SceneHierarchy = sceneHierarchy;
            GridManager = gridManager;
            Progress = progress;
            FxManager = fxManager;
            // The drag controller is created here from the level's start settings, and it calls
            // back into this class as its listener.
            DragController = new HogDragController(sceneHierarchy, progress.StartSettings.RestrictionHogMode);
            // Drag is on when the split mode is not single, or when the restriction mode is
            // DragableWithCard; with a single split and any other restriction it stays off.
            DragController.EnableDrag = !progress.StartSettings.SplitHogMode.IsSingle() || progress.StartSettings.RestrictionHogMode == RestrictionHogMode.DragableWithCard;
            DragController.SetListener(this);
        }

        public void OnUpdate(float elapse)
        {
            // Drag input runs before the progress update, so a drop or click from this frame is
            // handled in the same frame.
            DragController.OnUpdate(elapse);
            Progress.OnUpdate(elapse);
            // Draining every step here hands the steps to the effect manager in the order the
            // progress queued them.
            while (Progress.FxProcessQueue.Count > 0)
                FxManager.Add(Progress.FxProcessQueue.Dequeue());
            PipelineController.OnUpdate();
            LoseWindowPanelGui.OnUpdate(elapse);
            WinWindowPanelGui.OnUpdate(elapse);
            InstructionWindowPanelGui.OnUpdate(elapse);
            SettingsPanelGui.OnUpdate(elapse);
            DimmingPanelGui.OnUpdate(elapse);
            ScoreContainerGui.OnUpdate(elapse);
        }

        public void RefreshLocalization()
        {
            LoseWindowPanelGui.RefreshLocalization();
            WinWindowPanelGui.RefreshLocalization();
            InstructionWindowPanelGui.RefreshLocalization();
            SettingsPanelGui.RefreshLocalization();
            // The score panel is reached through the grid manager, not held by this class.
            GridManager.ScorePanelGui.RefreshLocalization();
        }

        /// <summary>
        /// With the cheat on, W matches every remaining set.
        /// </summary>
        public bool OnCheatGui()
        {
            // Both the config flag and a W press in this frame are required; false tells the
            // caller the key was not used.
            if (!StateMachineData.ApplicationConfig.Cheat || !Input.GetKeyDown(KeyCode.W))
                return false;
            Progress.MatchAll();
            return true;
        }

        public void OnCloseButtonClick()
        {
            // The close button and the main menu button both quit the application.
            Application.Quit();
        }

        public void OnInstructionButtonClick()
        {
            Progress.ShowInstruction();
        }

        public void OnHintButtonClick()
        {
            Progress.UseHint();
        }

        public void OnLosePanelOkButtonClick()
        {
            Progress.OnLoseOk();
        }

        public void OnWinPanelOkButtonClick()
        {
            Progress.OnWinOk();
        }

        public void OnInstructionPanelOkButtonClick()
        {
            Progress.HideInstruction();
        }

        public void OnMainMenuButtonClick()
        {
            Application.Quit();
        }

        public void OnDragProcess(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position)
        {
            // During a drag only the render moves; the progress keeps its old position until the
            // drop.
            itemProgressRender.Position = position;
        }

        public void OnDragEnd(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position)
        {
            itemProgressRender.Position = position;
            // The drop writes the new position into the progress, in the same board-centre space
            // the render uses.
            Progress.SetPosition(itemProgressRender.ItemProgress, position.Vector3);
        }

        /// <summary>
        /// A bubble is hit where it flies now, and the item stays there.
        /// </summary>
        public void OnClick(ItemProgressRender itemProgressRender)
        {
            // Without this write, the progress would keep the bubble's earlier position while the
            // render shows it elsewhere.
            if (itemProgressRender.ItemProgress.Bubble)
                Progress.SetPosition(itemProgressRender.ItemProgress, itemProgressRender.Position.Vector3);
            Progress.Click(itemProgressRender.ItemProgress);
        }

        public void OnClickUndragable(ItemProgressRender itemProgressRender)
        {
            // Unlike OnClick, no position is written here, even for a bubble.
            Progress.Click(itemProgressRender.ItemProgress);
        }

        /// <summary>
        /// The nearest shown item under the point whose texture is opaque there.
        /// </summary>
        public Maybe<ItemProgressRender> GetItemProgressRender(XVector2<RealScreenSpace> mousePosition)
        {
            var ray = SceneHierarchy.Camera.ScreenPointToRay(new Vector3(mousePosition.X, mousePosition.Y, 0f));
            // RaycastAll returns hits in no set order, so they are sorted nearest first. Only
            // colliders on the item mask within 2000 units are hit.
            foreach (var hit in Physics.RaycastAll(ray, 2000f, HogHelper.HogItemMask).OrderBy(hit => hit.distance))
            {
                var gameObject = hit.collider.gameObject;
                var render = GridManager.GetItem(gameObject);
                // Hits are skipped on objects the grid does not know, on hidden items, and where
                // the item's check fails at the hit's texture coordinate, so the ray can reach an
                // item further behind.
                if (render.IsJust && render.Value.ItemProgress.Visible && render.Value.CheckClick(hit.textureCoord, gameObject))
                    return render;
            }
            return Maybe<ItemProgressRender>.Nothing();
        }

        public bool CanDragAndClick(ItemProgressRender itemProgressRender)
        {
            // Stars stay usable even when the progress refuses to pick the item.
            return Progress.CanPick(itemProgressRender.ItemProgress) || itemProgressRender.ItemProgress.Star;
        }

        public bool OnlyClick(ItemProgressRender itemProgressRender)
        {
            // Stars and bubbles react to a click but are never dragged.
            return itemProgressRender.ItemProgress.Star || itemProgressRender.ItemProgress.Bubble;
        }

        public bool EnableDrag()
        {
            // Drag is allowed only while the progress is in the Gameplay state.
            return Progress.State == HogProgress.StateType.Gameplay;
        }
    }
}
