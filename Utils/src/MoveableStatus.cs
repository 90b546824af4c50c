/*
 * Holds at most one active ProcessStatus together with an IsMoving flag. Starting a new process or
 * stopping marks the previous status as Ended, so anything holding that object can see it was
 * superseded.
 */
namespace Utils
{
    public class MoveableStatus
    {
        private ProcessStatus ProcessStatus;

        public bool IsMoving { get; private set; }

        public MoveableStatus()
        {
        }

        public void Start(ProcessStatus processStatus)
        {
            if (this.ProcessStatus != null)
            {
                this.ProcessStatus.Ended = true;
                this.ProcessStatus = null;
            }
            this.IsMoving = true;
            this.ProcessStatus = processStatus;
        }

        public void Stop()
        {
            if (this.ProcessStatus != null)
            {
                this.ProcessStatus.Ended = true;
                this.ProcessStatus = null;
            }
            this.IsMoving = false;
        }
    }
}
