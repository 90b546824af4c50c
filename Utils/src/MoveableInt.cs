/*
 * Keeps an integer target alongside a float value that glides toward it. MoveTo and Shift change
 * CurrentInt at once and start an eased glide of CurrentFloat from wherever it currently is.
 * OnUpdate advances that glide, and skipProcess sets both values immediately.
 */
namespace Utils
{
    using System;

    public class MoveableInt
    {
        public int CurrentInt { get; private set; }
        /// <summary>
        /// CurrentFloat lags CurrentInt while a glide runs.
        /// </summary>
        public float CurrentFloat { get; private set; }
        public bool IsMoving { get; private set; }

        private float Begin;
        private float End;
        private float Alpha;
        private float Speed;
        private Func<float, float> Func;

        public MoveableInt()
        {
            Set(0);
        }

        public void Set(int value)
        {
            CurrentInt = value;
            CurrentFloat = value;
            Begin = CurrentFloat;
            End = CurrentFloat;
            Alpha = 0f;
            IsMoving = false;
        }

        public void OnUpdate(float elapse)
        {
            if (IsMoving)
            {
                // Speed is the progress rate, so a glide lasts 1/speed whatever the distance.
                Alpha += elapse * Speed;
                if (Alpha >= 1f)
                {
                    CurrentFloat = End;
                    IsMoving = false;
                    Begin = End;
                }
                else
                {
                    float p = Func(Alpha);
                    CurrentFloat = Begin * (1 - p) + End * p;
                }
            }
            else
            {
                CurrentFloat = End;
            }
        }

        public void MoveTo(int value, float speed, Func<float, float> func, bool skipProcess = false)
        {
            if (skipProcess)
            {
                CurrentInt = value;
                CurrentFloat = value;
                Begin = CurrentFloat;
                End = CurrentFloat;
                IsMoving = false;
                Func = null;
                Speed = 0f;
            }
            else
            {
                // Begin comes from CurrentFloat, so a move issued mid-glide has no jump. If a
                // glide from 0 to 4 is at 1.5 when MoveTo(2) is called, the new glide runs from
                // 1.5 to 2.
                Begin = CurrentFloat;
                CurrentInt = value;
                End = CurrentInt;
                Speed = speed;
                Func = func;
                IsMoving = true;
                Alpha = 0f;
            }
        }


        /// <summary>
        /// The shift is relative to CurrentInt, the target, so two quick Shift(1) calls end at +2
        /// even if the first glide has not finished.
        /// </summary>
        public void Shift(int value, float speed, Func<float, float> func, bool skipProcess = false)
        {
            if (skipProcess)
            {
                CurrentInt += value;
                CurrentFloat = CurrentInt;
                Begin = CurrentFloat;
                End = CurrentFloat;
                IsMoving = false;
                Func = null;
                Speed = 0f;
            }
            else
            {
                Begin = CurrentFloat;
                CurrentInt += value;
                End = CurrentInt;
                Speed = speed;
                Func = func;
                IsMoving = true;
                Alpha = 0f;
            }
        }
    }
}
