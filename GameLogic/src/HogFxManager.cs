/*
 * Maps each FX process to a render object that plays it, and gives those renders shared access to
 * the grid, windows, firework, dimming, instruction, score and pipeline objects.
 * GetFxProcessRender tests the runtime type of the process in a fixed sequence and builds the
 * matching render; a type it does not list throws. HogFxProcessRender is the base for the renders
 * built with the manager: it exposes the manager's collaborators as properties and runs a timed
 * wait. Once FinishStartWait starts that wait, the render feeds progress to OnWaitUpdate, then
 * calls OnWaitEnd and marks itself for destruction.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// StartFirework is the member that serves IFireworkFxController here.
    /// </summary>
    public class HogFxManager : FxController, IFireworkFxController
    {
        public readonly HogGridManager GridManager;
        public readonly LoseWindowPanelGui LoseWindowPanelGui;
        public readonly WinWindowPanelGui WinWindowPanelGui;
        public readonly FireworkManager FireworkManager;
        public readonly DimmingPanelGui DimmingPanelGui;
        public readonly InstructionWindowPanelGui InstructionWindowPanelGui;
        public readonly ScoreContainerGui ScoreContainerGui;
        public readonly PipelineController PipelineController;



        public HogFxManager(HogGridManager gridManager, LoseWindowPanelGui loseWindowPanelGui, WinWindowPanelGui winWindowPanelGui, FireworkManager fireworkManager, DimmingPanelGui dimmingPanelGui, InstructionWindowPanelGui instructionWindowPanelGui, ScoreContainerGui scoreContainerGui, PipelineController pipelineController)
        {
            GridManager = gridManager;
            LoseWindowPanelGui = loseWindowPanelGui;
            WinWindowPanelGui = winWindowPanelGui;
            this.FireworkManager = fireworkManager;
            DimmingPanelGui = dimmingPanelGui;
            InstructionWindowPanelGui = instructionWindowPanelGui;
            ScoreContainerGui = scoreContainerGui;
            PipelineController = pipelineController;
        }

        /// <summary>
        /// Because `is` also matches subclasses, the first matching test wins, so any process type
        /// that derives from another listed type must be tested before its base.
        /// </summary>
        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            // The timeout render is the one render here built without the manager.
            if (fxProcess is TimeoutFxProcess)
                return new TimeoutFxProcessRender(fxProcess as TimeoutFxProcess);
            if (fxProcess is HideQueueItemFxProcess)
                return new HideQueueItemFxProcessRender(this, fxProcess as HideQueueItemFxProcess);
            if (fxProcess is SetCounterHogFxProcess)
                return new SetCounterHogFxProcessRender(this, fxProcess as SetCounterHogFxProcess);
            if (fxProcess is SetScoreHogFxProcess)
                return new SetScoreHogFxProcessRender(this, fxProcess as SetScoreHogFxProcess);
            if (fxProcess is SelectHogFxProcess)
                return new SelectHogFxProcessRender(this, fxProcess as SelectHogFxProcess);
            if (fxProcess is CombineHogFxProcess)
                return new CombineHogFxProcessRender(this, fxProcess as CombineHogFxProcess);
            if (fxProcess is PickHogFxProcess)
                return new PickHogFxProcessRender(this, fxProcess as PickHogFxProcess);
            if (fxProcess is HideHogFxProcess)
                return new HideHogFxProcessRender(this, fxProcess as HideHogFxProcess);
            if (fxProcess is HideRestrictionHogFxProcess)
                return new HideRestrictionHogFxProcessRender(this, fxProcess as HideRestrictionHogFxProcess);
            if (fxProcess is ShowRestrictionHogFxProcess)
                return new ShowRestrictionHogFxProcessRender(this, fxProcess as ShowRestrictionHogFxProcess);
            if (fxProcess is SetVisibleWasteHogFxProcess)
                return new SetVisibleWasteHogFxProcessRender(this, fxProcess as SetVisibleWasteHogFxProcess);
            if (fxProcess is HintFlashFxProcess)
                return new HintFlashFxProcessRender(this, fxProcess as HintFlashFxProcess);
            if (fxProcess is RefreshHintFxProcess)
                return new RefreshHintFxProcessRender(this, fxProcess as RefreshHintFxProcess);
            if (fxProcess is PickStarFxProcess)
                return new PickStarFxProcessRender(this, fxProcess as PickStarFxProcess);
            if (fxProcess is HideStarFxProcess)
                return new HideStarFxProcessRender(this, fxProcess as HideStarFxProcess);
            if (fxProcess is ShowLoseWindowFxProcess)
                return new ShowLoseWindowFxProcessRender(this, fxProcess as ShowLoseWindowFxProcess);
            if (fxProcess is ShowWinWindowFxProcess)
                return new ShowWinWindowFxProcessRender(this, fxProcess as ShowWinWindowFxProcess);
            if (fxProcess is HideWinWindowFxProcess)
                return new HideWinWindowFxProcessRender(this, fxProcess as HideWinWindowFxProcess);
            if (fxProcess is StartFireworkFxProcess)
                return new StartFireworkFxProcessRender(this, fxProcess as StartFireworkFxProcess);
            if (fxProcess is InitHogFxProcess)
                return new InitHogFxProcessRender(this, fxProcess as InitHogFxProcess);
            if (fxProcess is HideAllHogFxProcess)
                return new HideAllHogFxProcessRender(this, fxProcess as HideAllHogFxProcess);
            if (fxProcess is ClickBlockerFxProcess)
                return new ClickBlockerFxProcessRender(this, fxProcess as ClickBlockerFxProcess);
            if (fxProcess is ShowInstructionFxProcess)
                return new ShowInstructionFxProcessRender(this, fxProcess as ShowInstructionFxProcess);
            if (fxProcess is HideInstructionFxProcess)
                return new HideInstructionFxProcessRender(this, fxProcess as HideInstructionFxProcess);
            if (fxProcess is ItemFlyawayFxProcess)
                return new ItemFlyawayFxProcessRender(this, fxProcess as ItemFlyawayFxProcess);
            if (fxProcess is ShuffleHogFxProcess)
                return new ShuffleHogFxProcessRender(this, fxProcess as ShuffleHogFxProcess);
            if (fxProcess is BurstBubbleFxProcess)
                return new BurstBubbleFxProcessRender(this, fxProcess as BurstBubbleFxProcess);
            if (fxProcess is SpawnBubbleFxProcess)
                return new SpawnBubbleFxProcessRender(this, fxProcess as SpawnBubbleFxProcess);

            // A process type with no branch above ends up here, so each new FX process type needs
            // its own test and render.
            throw new Exception(string.Format("Unknown fxProcess with type {0}", fxProcess.GetType().Name));
        }


        /// <summary>
        /// Has no body, so executing a process through this manager does nothing; the visible
        /// effects come from the renders made by GetFxProcessRender.
        /// </summary>
        public override void Execute(FxProcess fxProcess)
        {

        }

        public void StartFirework()
        {
            FireworkManager.Start();
        }
    }

    /// <summary>
    /// TFxProcess fixes the concrete process type, so subclasses read its fields through
    /// HogFxProcess without casting.
    /// </summary>
    public abstract class HogFxProcessRender<TFxProcess> : FxProcessRender where TFxProcess : FxProcess
    {
        protected readonly TFxProcess HogFxProcess;
        protected readonly HogFxManager HogFxManager;
        /// <summary>
        /// These properties read through the manager on each access, so every render sees the same
        /// shared instances.
        /// </summary>
        protected HogSceneHierarchy SceneHierarchy { get { return HogFxManager.GridManager.SceneHierarchy; } }
        protected HogGridManager GridManager { get { return HogFxManager.GridManager; } }
        protected LoseWindowPanelGui LoseWindowPanelGui { get { return HogFxManager.LoseWindowPanelGui; } }
        protected WinWindowPanelGui WinWindowPanelGui { get { return HogFxManager.WinWindowPanelGui; } }
        protected FireworkManager FireworkManager { get { return HogFxManager.FireworkManager; } }
        protected ScoreContainerGui ScoreContainerGui { get { return HogFxManager.ScoreContainerGui; } }
        protected DimmingPanelGui DimmingPanelGui { get { return HogFxManager.DimmingPanelGui; } }
        protected PipelineController PipelineController { get { return HogFxManager.PipelineController; } }


        /// <summary>
        /// Drives the wait that follows Finish; FinishStartWait starts it with the requested time.
        /// </summary>
        private SimpleAnimator WaitAnimator = new SimpleAnimator(1f);

        protected HogFxProcessRender(HogFxManager hogFxManager, TFxProcess fxProcess)
            : base(fxProcess)
        {
            this.HogFxManager = hogFxManager;
            HogFxProcess = fxProcess;
        }


        /// <summary>
        /// Advances the wait each frame. While it runs, subclasses get its progress through
        /// OnWaitUpdate, and once it is finished OnWaitEnd runs and the render is marked for
        /// destruction.
        /// </summary>
        public override void OnUpdateProcess(float elapse)
        {
            WaitAnimator.OnUpdate(elapse);

            if (WaitAnimator.Finished)
            {
                this.OnWaitEnd();
                SetNeedDestroy();
            }

            if (WaitAnimator.InProgress)
            {
                this.OnWaitUpdate(elapse, WaitAnimator.Progress);
            }

            if (WaitAnimator.Finished)
            {
                this.OnWaitEnd();
                SetNeedDestroy();
            }

        }
        
        /// <summary>
        /// Override to animate during the wait; progress comes from WaitAnimator.
        /// </summary>
        protected virtual void OnWaitUpdate(float elapse, float progress)
        {
        }

        /// <summary>
        /// Override for the last step once the wait completes, just before the render is marked for
        /// destruction.
        /// </summary>
        protected virtual void OnWaitEnd()
        {
                     
        }

        /// <summary>
        /// Finish is called first and the wait starts after it, so the render keeps updating for
        /// the given time and then destroys itself.
        /// </summary>
        protected void FinishStartWait(float time)
        {
            Finish();
            WaitAnimator.Start(time);
        }
    }
}
