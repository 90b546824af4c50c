/*
 * Colour helpers for animation. MoveableColor blends from its value at the start of a move to a
 * target, shaped by an easing function, and snaps to the target when time runs out. ColorVersion
 * tracks whether a colour differs enough from the last accepted one.
 */
using System;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// A colour that moves to a target over a fixed time (1/speed).
    /// </summary>
    public class MoveableColor
    {
        public Color Current { get; private set; }
        private Color Begin;
        private Color End;
        private float Alpha;
        private float Speed;
        private Func<float, float> Func;
        private bool IsMoving;

        public MoveableColor()
        {
            Set(Color.white);
        }

        public void Set(Color value)
        {
            Current = value;
            Begin = value;
            End = value;
            IsMoving = false;
        }

        public void MoveWithConstTime(Color end, float speed, Func<float, float> func)
        {
            // Starting from Current means a move begun mid-move continues from the shown colour
            // without a jump.
            Begin = Current;
            End = end;
            Speed = speed;
            Func = func;
            Alpha = 0f;
            IsMoving = true;
        }

        public void OnUpdate(float elapse)
        {
            if (!IsMoving)
                return;
            // Speed 2 with 0.1 s frames adds 0.2 per frame, so the move ends after 0.5 s; with
            // speed 0 it never ends.
            Alpha += elapse * Speed;
            if (Alpha >= 1f)
            {
                // The end colour is set exactly, without Func, and the move stops.
                Set(End);
                return;
            }
            var alpha = Func(Alpha);
            Current = Begin * (1f - alpha) + End * alpha;
        }
    }

    /// <summary>
    /// Reports Changed when the colour moved since the last accepted value; the first Set always
    /// reports it.
    /// </summary>
    public struct ColorVersion
    {
        private const float Epsilon = 0.001f;
        public Color PrevValue;
        public Color CurrentValue;
        public bool Inited;
        public bool Changed { get; private set; }

        public void Set(Color value)
        {
            var dif = value - PrevValue;
            Changed = !Inited || Math.Abs(dif.r) > Epsilon || Math.Abs(dif.g) > Epsilon || Math.Abs(dif.b) > Epsilon || Math.Abs(dif.a) > Epsilon;
            Inited = true;
            // Only changed values become the new reference, so small steps add up: a step of
            // 0.0006 is not a change, but a second one brings the total to 0.0012, which is.
            if (Changed)
                PrevValue = value;
            CurrentValue = value;
        }
    }
}
