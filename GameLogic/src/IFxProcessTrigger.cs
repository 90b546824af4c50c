namespace GameLogic
{
    /// <summary>
    /// Told when the effect step that holds it starts.
    /// </summary>
    public interface IFxProcessTrigger
    {
        void OnTrigger();
    }
}
