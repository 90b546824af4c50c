/*
 * Reads and changes the hint count of the current profile, and saves the profile after each change
 * so the count persists.
 */
namespace GameLogic
{
    /// <summary>
    /// The profile's hints.
    /// </summary>
    public class HintProgress
    {
        private readonly ProfileManager ProfileManager;

        public HintProgress(ProfileManager profileManager)
        {
            ProfileManager = profileManager;
        }

        public int Count { get { return ProfileManager.CurrentProfile.HintCount; } }

        public bool Use()
        {
            // At zero or below, nothing is spent or saved and false is returned.
            if (Count <= 0)
                return false;
            ProfileManager.CurrentProfile.HintCount--;
            ProfileManager.Save();
            return true;
        }

        public void Add()
        {
            ProfileManager.CurrentProfile.HintCount++;
            ProfileManager.Save();
        }
    }
}
