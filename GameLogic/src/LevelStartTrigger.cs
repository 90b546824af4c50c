/*
 * Ties an effect step to a level start: when the step begins, the state machine is asked to start
 * the stored level.
 */
namespace GameLogic
{
    /// <summary>
    /// Starts a level when its step starts.
    /// </summary>
    public class LevelStartTrigger : IFxProcessTrigger
    {
        private readonly IStateMachine StateMachine;
        private readonly Index2<LevelSet> LevelIndex;

        public LevelStartTrigger(IStateMachine stateMachine, Index2<LevelSet> levelIndex)
        {
            StateMachine = stateMachine;
            LevelIndex = levelIndex;
        }

        public void OnTrigger()
        {
            StateMachine.StartHog(LevelIndex);
        }
    }
}
