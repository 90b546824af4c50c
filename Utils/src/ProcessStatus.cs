/*
 * Mutable flag object that records whether a process has ended.
 */
namespace Utils
{
    public class ProcessStatus : IProcessStatus
    {
        public bool Ended { get; set; }

        public ProcessStatus()
        {
        }
    }
}
