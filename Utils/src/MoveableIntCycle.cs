/*
 * Moves an integer index around a cycle of PeriodInt steps, mapped linearly onto a float range of
 * PeriodFloat, and eases the float between steps. Shift changes the index. It then wraps
 * CurrentInt into 0 to PeriodInt-1 by moving the int, the float, Begin and End together by whole
 * periods, so the glide stays continuous across the wrap. OnUpdate advances the glide.
 */
namespace Utils
{
    using System;

    public class MoveableIntCycle
    {
        public int CurrentInt { get; private set; }
        public float CurrentFloat { get; private set; }
        public bool IsMoving { get; private set; }

        private readonly float PeriodFloat;
        private readonly int PeriodInt;
        private float Begin;
        private float End;
        private float Alpha;
        private float Speed;
        private Func<float, float> Func;

        /// <summary>
        /// MapIntToFloat divides by periodInt, so a zero periodInt gives non-finite floats.
        /// </summary>
        public MoveableIntCycle(int periodInt, float periodFloat)
        {
            PeriodInt = periodInt;
            PeriodFloat = periodFloat;
            Set(0);
        }

        public void Set(int value)
        {
            this.CurrentInt = value;
            this.CurrentFloat = MapIntToFloat(value);
            this.Begin = CurrentFloat;
            this.End = CurrentFloat;
            this.Alpha = 0f;
            this.IsMoving = false;
        }

        public void OnUpdate(float elapse)
        {
            if(IsMoving)
            {
                Alpha += elapse * this.Speed;
                if (Alpha >= 1f)
                {
                    this.CurrentFloat = this.End;
                    this.IsMoving = false;
                    this.Begin = End;
                }
                else
                {
                    float p = this.Func(Alpha);
                    CurrentFloat = Begin * (1 - p) + End * p;
                }
            }
            else
            {
                CurrentFloat = this.End;
            }
        }

        public void Shift(int value, float speed, Func<float, float> func, MoveableProcessType processType = MoveableProcessType.StartProcess)
        {
            if (processType == MoveableProcessType.SkipProcess)
            {
                CurrentInt = Helper.Mod(CurrentInt + value, PeriodInt);
                CurrentFloat = MapIntToFloat(CurrentInt);
                Begin = CurrentFloat;
                End = CurrentFloat;
                IsMoving = false;
                Func = null;
                Speed = 0f;
            }
            else
            {
                // Take PeriodInt 4, PeriodFloat 2π and CurrentInt 3, whose float is 3π/2. Shift(1)
                // gives CurrentInt 4 and End 2π. ShiftPeriod(-1) then sets CurrentInt to 0, End to
                // 0 and Begin to -π/2, so the glide keeps moving forward.
                Begin = this.CurrentFloat;
                CurrentInt += value;
                // This target value is only transient: the next OnUpdate overwrites CurrentFloat
                // with the interpolated value.
                CurrentFloat = MapIntToFloat(CurrentInt);
                this.End = this.CurrentFloat;

                while (CurrentInt < 0)
                {
                    ShiftPeriod(1);
                }

                while (CurrentInt >= PeriodInt)
                {
                    ShiftPeriod(-1);
                }

                this.Speed = speed;
                this.Func = func;
                this.IsMoving = true;
                this.Alpha = 0f;
            }
        }

        /// <summary>
        /// Moving every value by the same whole number of periods leaves the position on the cycle
        /// unchanged.
        /// </summary>
        private void ShiftPeriod(int count)
        {
            CurrentInt += PeriodInt * count;
            CurrentFloat += PeriodFloat * count;
            Begin += PeriodFloat * count;
            End += PeriodFloat * count;
        }

        private float MapIntToFloat(int value)
        { 
            // With PeriodInt 4 and PeriodFloat 2π, index 1 maps to π/2.
            return PeriodFloat * value / PeriodInt;
        }
    }
}
