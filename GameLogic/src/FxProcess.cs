namespace GameLogic
{
    /// <summary>
    /// One effect step; its trigger, if any, is fired when the step starts.
    /// </summary>
    public class FxProcess
    {
        public readonly IFxProcessTrigger Trigger;

        public FxProcess(IFxProcessTrigger trigger = null)
        {
            Trigger = trigger;
        }
    }
}
