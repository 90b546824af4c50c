/*
 * Wraps a scene button so that a click plays a sound, starts a short scale pulse and then runs the
 * given action. The tooltip variant also wires pointer enter and exit to a tooltip panel.
 * SetClickAction installs the click handler. OnUpdate must run every frame for the pulse to
 * advance and for the scale to settle back to 1. The pulse animator is the state that the click
 * handler and the per-frame update share.
 */
using System;
using DataBaseLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// A button that plays its sound and pulses its scale for a moment when clicked.
    /// </summary>
    public class AnimButtonGui : GameObjectGui
    {
        private readonly Button Button;
        private readonly SimpleAnimator PulseAnimator = new SimpleAnimator(0.2f);

        public AnimButtonGui(GameObject gameObject)
            : base(gameObject)
        {
            Button = gameObject.GetComponent<Button>();
        }

        /// <summary>
        /// Replaces the click action the button had.
        /// </summary>
        public void SetClickAction(Action action, SoundType soundType)
        {
            // Clearing first keeps a single handler, so repeated calls never stack sounds, pulses
            // or actions.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(() =>
            {
                SoundManager.Instance.Play(soundType);
                PulseAnimator.Start();
                action();
            });
        }

        public virtual void OnUpdate(float elapse)
        {
            PulseAnimator.OnUpdate(elapse);
            // While the pulse runs, the scale is 1 plus a tenth of Impulse(progress). For example,
            // an Impulse value of 0.5 gives 1.05. Once the pulse stops, the scale is set back to
            // exactly 1.
            var scale = PulseAnimator.InProgress ? 1f + 0.1f * Helper.Impulse(PulseAnimator.Progress) : 1f;
            GameObject.transform.localScale = new Vector3(scale, scale, 1f);
        }
    }

    /// <summary>
    /// A button whose tooltip shows while the pointer is over it.
    /// </summary>
    public class TooltipAnimButtonGui : AnimButtonGui
    {
        public TooltipAnimButtonGui(LocalizedTextType tooltip, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject)
            : base(gameObject)
        {
            // The object must already carry an EventTrigger; GetComponent returns null otherwise
            // and the lines below fail.
            var eventTrigger = gameObject.GetComponent<EventTrigger>();
            var enter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            enter.callback.AddListener(_ => stateMachine.ShowTooltipPanel(tooltip, gameObject));
            var exit = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
            exit.callback.AddListener(_ => stateMachine.HideTooltipPanel());
            // Removing any existing entries leaves exactly these two, so the tooltip calls are
            // never doubled.
            eventTrigger.triggers.Clear();
            eventTrigger.triggers.Add(enter);
            eventTrigger.triggers.Add(exit);
        }
    }
}
