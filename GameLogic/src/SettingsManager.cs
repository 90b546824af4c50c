namespace GameLogic
{
    /// <summary>
    /// The player's sound and music switches.
    /// </summary>
    public class SettingsManager
    {
        public bool SoundEnabled
        {
            get { return SoundManager.Instance.SoundEnabled; }
            set { SoundManager.Instance.SoundEnabled = value; }
        }

        public bool MusicEnabled
        {
            get { return SoundManager.Instance.MusicEnabled; }
            set { SoundManager.Instance.MusicEnabled = value; }
        }
    }

    /// <summary>
    /// The cursor's look; the panels only pass it on.
    /// </summary>
    public class CursorManager
    {
    }
}
