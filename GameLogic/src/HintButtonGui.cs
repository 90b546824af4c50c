/*
 * Shows the hint count on a tooltip button and animates that number toward the count stored in the
 * profile. Refresh sets the new target. OnUpdate advances both the click pulse and the counting
 * number, so a change started by Refresh plays out only while OnUpdate keeps being called.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The hint button with the number of hints left.
    /// </summary>
    public class HintButtonGui : TooltipAnimButtonGui
    {
        public interface IListener
        {
            void OnHintButtonClick();
        }

        private readonly HintProgress HintProgress;
        private readonly TextGui CountText;
        private readonly MoveableInt Count = new MoveableInt();

        private HintButtonGui(HintProgress hintProgress, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
            : base(LocalizedTextType.Hint, stateMachine, gameObject)
        {
            HintProgress = hintProgress;
            CountText = new TextGui(GetChild("CountText"));
        }

        public static HintButtonGui Find(HintProgress hintProgress, IStateMachineShowTooltipPanel stateMachine)
        {
            return new HintButtonGui(hintProgress, stateMachine, RenderHelper.Find("HintButtonGui"));
        }

        public void SetListener(IListener listener)
        {
            SetClickAction(listener.OnHintButtonClick, SoundType.button);
        }

        public void Refresh(MoveableProcessType processType)
        {
            // The fourth argument is true only for MoveableProcessType.SkipProcess.
            Count.MoveTo(HintProgress.Count, 4f, Helper.Slow, processType == MoveableProcessType.SkipProcess);
            CountText.SetText(Count.CurrentInt.ToString());
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            Count.OnUpdate(elapse);
            // Math.Round rounds halves to even: 3.4 shows 3, 3.6 shows 4 and 2.5 shows 2.
            CountText.SetText(((int)Math.Round(Count.CurrentFloat)).ToString());
        }

        public XVector3<GlobalLinearSpace3> GetHintButtonPosition()
        {
            // Wraps the button's world position as a global-space vector.
            return new XVector3<GlobalLinearSpace3>(GameObject.transform.position);
        }
    }
}
