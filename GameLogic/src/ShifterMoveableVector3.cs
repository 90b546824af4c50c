using System;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// An offset over a move's progress: the amplitude times Helper.Impulse, a hop that is 0 at
    /// both ends of the move.
    /// </summary>
    public class MoveableVector3Shifter
    {
        private readonly Vector3 Amplitude;

        public MoveableVector3Shifter(Vector3 amplitude)
        {
            Amplitude = amplitude;
        }

        public Vector3 GetShift(float progress)
        {
            return Amplitude * Helper.Impulse(progress);
        }
    }

    /// <summary>
    /// A Vector3 that moves to a target over a fixed time (1/speed), shifted while it moves by an
    /// optional shifter.
    /// </summary>
    public class ShifterMoveableVector3
    {
        private Vector3 Value;
        private Vector3 Begin;
        private Vector3 End;
        private float Alpha;
        private float Speed;
        private Func<float, float> Func;
        private ProcessStatus Status;
        private MoveableVector3Shifter Shifter;

        public Vector3 Current
        {
            get { return Status != null && Shifter != null ? Value + Shifter.GetShift(Alpha) : Value; }
        }

        public void Set(Vector3 value)
        {
            Value = value;
            Stop();
        }

        public void SetShifter(MoveableVector3Shifter shifter)
        {
            Shifter = shifter;
        }

        public AllProcessStatus MoveWithConstTime(Vector3 end, float speed, Func<float, float> func)
        {
            Stop();
            Begin = Value;
            End = end;
            Speed = speed;
            Func = func;
            Alpha = 0f;
            Status = new ProcessStatus();
            return new AllProcessStatus(new IProcessStatus[] { Status });
        }

        public void OnUpdate(float elapse)
        {
            if (Status == null)
                return;
            Alpha += elapse * Speed;
            if (Alpha >= 1f)
            {
                Value = End;
                Stop();
                return;
            }
            var alpha = Func(Alpha);
            Value = Begin * (1f - alpha) + End * alpha;
        }

        private void Stop()
        {
            if (Status != null)
                Status.Ended = true;
            Status = null;
            Shifter = null;
        }
    }
}
