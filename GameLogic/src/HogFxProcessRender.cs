/*
 * Draws each effect step on screen. Every render does its work in its constructor, so the effect
 * begins when the step is taken from the queue, and then calls FinishStartWait, with zero when
 * there is nothing to wait for. Status-based renders pass a status to Wait, and on the update it
 * ends they run OnStatusEnd and only then call FinishStartWait. Fading renders start the fade and
 * complete the hide in OnWaitEnd. The timeout render counts the time itself.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// Unlike the others, it uses no grid and does not call FinishStartWait: it sets the finished
    /// and destroy flags itself.
    /// </summary>
    public class TimeoutFxProcessRender : FxProcessRender
    {
        private readonly float Time;
        private float Elapsed;

        public TimeoutFxProcessRender(TimeoutFxProcess fxProcess)
            : base(fxProcess)
        {
            Time = fxProcess.Time;
        }

        public override void OnUpdateProcess(float elapse)
        {
            Elapsed += elapse;
            // Example: Time 1 with frames of 0.4 finishes on the third update, at 1.2. Time 0
            // finishes on the first update.
            if (Elapsed >= Time)
            {
                Finish();
                // Finishing lets the next step start on the following update, and the destroy flag
                // drops this render at the end of the current one.
                SetNeedDestroy();
            }
        }
    }

    /// <summary>
    /// A render that holds the next step until a status ends.
    /// </summary>
    public abstract class StatusHogFxProcessRender<TFxProcess> : HogFxProcessRender<TFxProcess> where TFxProcess : FxProcess
    {
        /// <summary>
        /// Stays null until a subclass calls Wait; a subclass that never calls it never reaches
        /// OnStatusEnd.
        /// </summary>
        private IProcessStatus Status;

        protected StatusHogFxProcessRender(HogFxManager hogFxManager, TFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
        }

        protected void Wait(IProcessStatus status)
        {
            Status = status;
        }

        protected virtual void OnStatusEnd()
        {
        }

        public override void OnUpdateProcess(float elapse)
        {
            base.OnUpdateProcess(elapse);
            if (Status != null && Status.Ended)
            {
                // Clearing the status first makes OnStatusEnd run once, even though updates keep
                // coming.
                Status = null;
                OnStatusEnd();
                FinishStartWait(0f);
            }
        }
    }

    public class HideQueueItemFxProcessRender : HogFxProcessRender<HideQueueItemFxProcess>
    {
        public HideQueueItemFxProcessRender(HogFxManager hogFxManager, HideQueueItemFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            foreach (var render in fxProcess.Items.Select(GridManager.GetItem))
            {
                // The render's conveyor animation is stopped and it is removed from the conveyor,
                // so a hidden item is no longer moved.
                render.StopPipelineAnimation();
                render.Hide();
                PipelineController.Remove(render);
            }
            FinishStartWait(0f);
        }
    }

    public class SetCounterHogFxProcessRender : HogFxProcessRender<SetCounterHogFxProcess>
    {
        public SetCounterHogFxProcessRender(HogFxManager hogFxManager, SetCounterHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.CounterPanelGui.Set(fxProcess.Count);
            FinishStartWait(0f);
        }
    }

    public class SetScoreHogFxProcessRender : HogFxProcessRender<SetScoreHogFxProcess>
    {
        public SetScoreHogFxProcessRender(HogFxManager hogFxManager, SetScoreHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.ScorePanelGui.Set(fxProcess.Score, MoveableProcessType.ForNormal);
            ScoreContainerGui.Show(fxProcess.Points, fxProcess.Position);
            FinishStartWait(0f);
        }
    }

    public class SelectHogFxProcessRender : HogFxProcessRender<SelectHogFxProcess>
    {
        public SelectHogFxProcessRender(HogFxManager hogFxManager, SelectHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.GetItem(fxProcess.Item).SetSelected(fxProcess.Selected);
            FinishStartWait(0f);
        }
    }

    /// <summary>
    /// The other pieces move onto the first, each to its own place in the whole picture, then
    /// the first shows the whole texture.
    /// </summary>
    public class CombineHogFxProcessRender : StatusHogFxProcessRender<CombineHogFxProcess>
    {
        private readonly List<ItemProgressRender> RenderList;

        public CombineHogFxProcessRender(HogFxManager hogFxManager, CombineHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            RenderList = fxProcess.Items.Select(GridManager.GetItem).ToList();
            var first = RenderList[0];
            // centre is the first piece's position minus its own shift: the point that every
            // piece's shift is measured from.
            var centre = first.Position.Vector3 - first.ShiftXVectorDelta3.Vector3;
            // Each other piece moves to centre plus its own shift. Example: a first piece at (100,
            // 0) with shift (20, 0) gives centre (80, 0), and a piece with shift (-20, 0) goes to
            // (60, 0).
            Wait(new AllProcessStatus(RenderList.Skip(1).Select(render => render.MoveTo(new XVector3<HogCenterLinearSpace3>(centre) + render.ShiftXVectorDelta3, 4f, Helper.Slow))));
        }

        protected override void OnStatusEnd()
        {
            foreach (var render in RenderList.Skip(1))
                render.Hide();
            // The first piece grows and switches to the whole texture only after the others are
            // hidden, so the joined picture replaces the pieces without overlap.
            RenderList[0].RescaleToMaxSize();
            RenderList[0].SetSingleTexture();
        }
    }

    /// <summary>
    /// The items play their match; in Expert mode they then ride the conveyor.
    /// </summary>
    public class PickHogFxProcessRender : StatusHogFxProcessRender<PickHogFxProcess>
    {
        /// <summary>
        /// These renders are kept so that OnStatusEnd moves the same renders the match played on.
        /// </summary>
        private readonly List<ItemProgressRender> RenderList;

        public PickHogFxProcessRender(HogFxManager hogFxManager, PickHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            RenderList = fxProcess.Items.Select(GridManager.GetItem).ToList();
            // The step waits on one status built from every item's match.
            Wait(new AllProcessStatus(RenderList.Select(render => render.Match(2f))));
        }

        protected override void OnStatusEnd()
        {
            // Only when the conveyor object is active do the matched renders move into its
            // container and register with the conveyor controller.
            if (GridManager.PipelineGameobject.Active)
            {
                foreach (var render in RenderList)
                {
                    render.StartPipelineAnimation(PipelineController.ItemContainer);
                    PipelineController.Add(render);
                }
            }
        }
    }

    public class HideHogFxProcessRender : HogFxProcessRender<HideHogFxProcess>
    {
        public HideHogFxProcessRender(HogFxManager hogFxManager, HideHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            // The item starts fading here and is fully hidden in OnWaitEnd, reached through the
            // 0.25 wait passed to FinishStartWait.
            GridManager.GetItem(fxProcess.Item).SetVisible(false, 4f);
            FinishStartWait(0.25f);
        }

        protected override void OnWaitEnd()
        {
            GridManager.GetItem(HogFxProcess.Item).Hide();
        }
    }

    public class HideRestrictionHogFxProcessRender : StatusHogFxProcessRender<HideRestrictionHogFxProcess>
    {
        public HideRestrictionHogFxProcessRender(HogFxManager hogFxManager, HideRestrictionHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            // The step lasts as long as the grid manager's hide of that restriction.
            Wait(GridManager.HideRestriction(fxProcess.RestrictionIndex));
        }
    }

    public class ShowRestrictionHogFxProcessRender : StatusHogFxProcessRender<ShowRestrictionHogFxProcess>
    {
        public ShowRestrictionHogFxProcessRender(HogFxManager hogFxManager, ShowRestrictionHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            Wait(GridManager.ShowRestriction(fxProcess.RestrictionIndex, fxProcess.ItemTemplate));
        }
    }

    public class SetVisibleWasteHogFxProcessRender : HogFxProcessRender<SetVisibleWasteHogFxProcess>
    {
        public SetVisibleWasteHogFxProcessRender(HogFxManager hogFxManager, SetVisibleWasteHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            foreach (var item in fxProcess.Items)
                GridManager.GetItem(item).SetVisible(true, 2f);
            FinishStartWait(0f);
        }
    }

    public class HintFlashFxProcessRender : HogFxProcessRender<HintFlashFxProcess>
    {
        public HintFlashFxProcessRender(HogFxManager hogFxManager, HintFlashFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            foreach (var render in fxProcess.Items.Select(GridManager.GetItem))
            {
                if (fxProcess.Flash)
                    render.HintFlash();
                else
                    render.StopHintFlash();
            }
            FinishStartWait(0f);
        }
    }

    public class RefreshHintFxProcessRender : HogFxProcessRender<RefreshHintFxProcess>
    {
        public RefreshHintFxProcessRender(HogFxManager hogFxManager, RefreshHintFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            // Refreshing sets the counter's target to the current hint count.
            GridManager.HintButtonGui.Refresh(MoveableProcessType.ForNormal);
            FinishStartWait(0f);
        }
    }

    /// <summary>
    /// The star flies with a trail to the hint button, then the button counts it.
    /// </summary>
    public class PickStarFxProcessRender : StatusHogFxProcessRender<PickStarFxProcess>
    {
        private readonly ItemProgressRender Render;

        public PickStarFxProcessRender(HogFxManager hogFxManager, PickStarFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            Render = GridManager.GetItem(fxProcess.Star);
            Render.CreateTrail(new Color(1f, 0.9f, 0.4f, 1f), 0.2f);
            // The star's GUI position comes in global space and is mapped into the board-centre
            // space the item moves in.
            var target = SceneHierarchy.GlobalToHogCenter.Map(GridManager.GetStarGuiPosition());
            // GetItemPositionMatch turns that point into the item's target position, and the step
            // waits for the flight to land.
            Wait(Render.MoveTo(HogHelper.GetItemPositionMatch(target.Vector3), 2f, Helper.Square));
        }

        protected override void OnStatusEnd()
        {
            Render.Hide();
            // Refreshing only on arrival makes the counter rise as the star reaches the button.
            GridManager.HintButtonGui.Refresh(MoveableProcessType.ForNormal);
        }
    }

    public class HideStarFxProcessRender : HogFxProcessRender<HideStarFxProcess>
    {
        public HideStarFxProcessRender(HogFxManager hogFxManager, HideStarFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.GetItem(fxProcess.Star).SetVisible(false, 2f);
            // The star is fully hidden in OnWaitEnd, after the 0.5 wait.
            FinishStartWait(0.5f);
        }

        protected override void OnWaitEnd()
        {
            GridManager.GetItem(HogFxProcess.Star).Hide();
        }
    }

    public class ShowLoseWindowFxProcessRender : HogFxProcessRender<ShowLoseWindowFxProcess>
    {
        public ShowLoseWindowFxProcessRender(HogFxManager hogFxManager, ShowLoseWindowFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            // The window's show status is not waited on, so the next step can start while the
            // window appears.
            DimmingPanelGui.Show();
            LoseWindowPanelGui.Show();
            FinishStartWait(0f);
        }
    }

    public class ShowWinWindowFxProcessRender : HogFxProcessRender<ShowWinWindowFxProcess>
    {
        public ShowWinWindowFxProcessRender(HogFxManager hogFxManager, ShowWinWindowFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            DimmingPanelGui.Show();
            WinWindowPanelGui.Show();
            FinishStartWait(0f);
        }
    }

    public class HideWinWindowFxProcessRender : StatusHogFxProcessRender<HideWinWindowFxProcess>
    {
        public HideWinWindowFxProcessRender(HogFxManager hogFxManager, HideWinWindowFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            DimmingPanelGui.Hide();
            // Only the window's hide is waited on; the dimming panel fades on its own.
            Wait(WinWindowPanelGui.Hide());
        }
    }

    public class StartFireworkFxProcessRender : HogFxProcessRender<StartFireworkFxProcess>
    {
        public StartFireworkFxProcessRender(HogFxManager hogFxManager, StartFireworkFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            hogFxManager.StartFirework();
            FinishStartWait(0f);
        }
    }

    /// <summary>
    /// The board is built and its items slide in.
    /// </summary>
    public class InitHogFxProcessRender : HogFxProcessRender<InitHogFxProcess>
    {
        public InitHogFxProcessRender(HogFxManager hogFxManager, InitHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            // The grid is initialised before any ShowAtStart call, and ShowAtStart then runs once
            // per index of the grid's count.
            GridManager.Init();
            foreach (var index in GridManager.GetCount().Traverse())
                GridManager.ShowAtStart(index);
            FinishStartWait(0f);
        }
    }

    public class HideAllHogFxProcessRender : HogFxProcessRender<HideAllHogFxProcess>
    {
        public HideAllHogFxProcessRender(HogFxManager hogFxManager, HideAllHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.HideAll();
            FinishStartWait(0f);
        }
    }

    public class ClickBlockerFxProcessRender : HogFxProcessRender<ClickBlockerFxProcess>
    {
        public ClickBlockerFxProcessRender(HogFxManager hogFxManager, ClickBlockerFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.GetItem(fxProcess.Item).HighlightBlocker();
            FinishStartWait(0f);
        }
    }

    public class ShowInstructionFxProcessRender : HogFxProcessRender<ShowInstructionFxProcess>
    {
        public ShowInstructionFxProcessRender(HogFxManager hogFxManager, ShowInstructionFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            DimmingPanelGui.Show();
            // The instruction panel is reached through the manager, not through a field of this
            // render.
            HogFxManager.InstructionWindowPanelGui.Show();
            FinishStartWait(0f);
        }
    }

    public class HideInstructionFxProcessRender : HogFxProcessRender<HideInstructionFxProcess>
    {
        public HideInstructionFxProcessRender(HogFxManager hogFxManager, HideInstructionFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            DimmingPanelGui.Hide();
            // Neither the dimming hide nor the panel hide is waited on.
            HogFxManager.InstructionWindowPanelGui.Hide();
            FinishStartWait(0f);
        }
    }

    public class ItemFlyawayFxProcessRender : HogFxProcessRender<ItemFlyawayFxProcess>
    {
        public ItemFlyawayFxProcessRender(HogFxManager hogFxManager, ItemFlyawayFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            // The grid manager performs the whole fly-away, and the step does not wait for it.
            GridManager.FlyAway(fxProcess.Index);
            FinishStartWait(0f);
        }
    }

    /// <summary>
    /// The items hop to their new positions and rotations.
    /// </summary>
    public class ShuffleHogFxProcessRender : StatusHogFxProcessRender<ShuffleHogFxProcess>
    {
        public ShuffleHogFxProcessRender(HogFxManager hogFxManager, ShuffleHogFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            var statusList = new List<IProcessStatus>();
            foreach (var item in fxProcess.Items)
            {
                var render = GridManager.GetItem(item);
                // Each item moves to the position built from its progress position and layer, with
                // an upward shift of 100 on y passed to the move. Only the moves are collected for
                // the wait, not the result of the rotation call, so the step ends when the moves
                // end.
                statusList.Add(render.MoveTo(HogHelper.GetItemPosition(item.Position, item.Layer), 2f, new MoveableVector3Shifter(new Vector3(0f, 100f, 0f))));
                render.MoveRotation(item.Rotation, 2f);
            }
            Wait(new AllProcessStatus(statusList));
        }
    }

    public class BurstBubbleFxProcessRender : HogFxProcessRender<BurstBubbleFxProcess>
    {
        public BurstBubbleFxProcessRender(HogFxManager hogFxManager, BurstBubbleFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.GetItem(fxProcess.Item).BurstBubble();
            FinishStartWait(0f);
        }
    }

    public class SpawnBubbleFxProcessRender : HogFxProcessRender<SpawnBubbleFxProcess>
    {
        public SpawnBubbleFxProcessRender(HogFxManager hogFxManager, SpawnBubbleFxProcess fxProcess)
            : base(hogFxManager, fxProcess)
        {
            GridManager.GetItem(fxProcess.Item).SpawnBubble(fxProcess.Speed);
            FinishStartWait(0f);
        }
    }
}
