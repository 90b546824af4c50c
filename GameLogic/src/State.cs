/*
 * Defines the abstract base for states of the state machine, and the show/hide trigger passed when
 * a state is entered. Each state keeps the shared StateMachineData and the machine that runs it.
 */
using DataBaseLib;

namespace GameLogic
{
    public enum AnimationTriggerType
    {
        Show,
        Hide
    }

    /// <summary>
    /// One state of the state machine, such as a level being played.
    /// </summary>
    public abstract class State
    {
        protected readonly StateMachineData StateMachineData;
        protected readonly IStateMachine StateMachine;

        protected State(StateMachineData stateMachineData, IStateMachine stateMachine)
        {
            StateMachineData = stateMachineData;
            StateMachine = stateMachine;
        }

        public abstract void OnUpdate(float elapse);

        public abstract void RefreshLocalization();

        /// <summary>
        /// StateMachine.StartHog passes Show for all three triggers.
        /// </summary>
        public abstract void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation);

        public abstract bool OnCheatGui();

        /// <summary>
        /// StateMachine asks this panel to hide right after entering, then updates it every frame.
        /// </summary>
        public abstract BlackDimmingPanelGui GetBlackDimmingPanelGui();

        public abstract MusicType GetMusicType();
    }
}
