/*
 * Three HUD panels, each bound to a named child text of a scene object found by name. The score
 * and match-count panels show MoveableInt values that move toward a new number and are rounded for
 * display each frame. The timer formats the progress's time left. Each panel's OnUpdate must run
 * every frame for the text to follow. Set calls OnUpdate(0) so the text is refreshed at once.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// The score under its caption; the number counts up to a new score.
    /// </summary>
    public class ScorePanelGui : GameObjectGui
    {
        private readonly ILocalizer Localizer;
        private readonly TextGui CaptionText;
        private readonly TextGui ScoreText;
        private readonly MoveableInt Score = new MoveableInt();

        private ScorePanelGui(ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            CaptionText = new TextGui(GetChild("CaptionText"));
            ScoreText = new TextGui(GetChild("ScoreText"));
        }

        public static ScorePanelGui Find(ILocalizer localizer)
        {
            return new ScorePanelGui(localizer, RenderHelper.Find("ScorePanelGui"));
        }

        public void RefreshLocalization()
        {
            CaptionText.SetText(Localizer.GetLocalizedText(LocalizedTextType.Score));
        }

        public void Set(int score, MoveableProcessType processType)
        {
            // The last argument is true only for MoveableProcessType.SkipProcess; every other
            // process type passes false.
            Score.MoveTo(score, 2f, Helper.Slow, processType == MoveableProcessType.SkipProcess);
            OnUpdate(0f);
        }

        public void OnUpdate(float elapse)
        {
            Score.OnUpdate(elapse);
            // The moving value is fractional mid-count, so it is rounded for display; e.g. 41.6
            // shows as 42. Math.Round rounds halves to even, so 42.5 shows as 42.
            ScoreText.SetText(((int)Math.Round(Score.CurrentFloat)).ToString());
        }
    }

    /// <summary>
    /// The number of matches made.
    /// </summary>
    public class CounterPanelGui : GameObjectGui
    {
        private readonly TextGui CounterText;
        private readonly MoveableInt Count = new MoveableInt();

        private CounterPanelGui(GameObject gameObject)
            : base(gameObject)
        {
            CounterText = new TextGui(GetChild("CounterText"));
        }

        public static CounterPanelGui Find()
        {
            return new CounterPanelGui(RenderHelper.Find("CounterPanelGui"));
        }

        public void Set(int count)
        {
            // Counts with a fixed factor of 4, where the score uses 2, and with no way to skip the
            // count.
            Count.MoveTo(count, 4f, Helper.Slow);
            OnUpdate(0f);
        }

        public void OnUpdate(float elapse)
        {
            Count.OnUpdate(elapse);
            CounterText.SetText(((int)Math.Round(Count.CurrentFloat)).ToString());
        }
    }

    /// <summary>
    /// The time left, as m:ss.
    /// </summary>
    public class TimerPanelGui : GameObjectGui
    {
        private readonly HogProgress Progress;
        private readonly TextGui TimerText;

        private TimerPanelGui(HogProgress progress, GameObject gameObject)
            : base(gameObject)
        {
            Progress = progress;
            TimerText = new TextGui(GetChild("TimerText"));
        }

        public static TimerPanelGui Find(HogProgress progress)
        {
            return new TimerPanelGui(progress, RenderHelper.Find("TimerPanelGui"));
        }

        public void OnUpdate(float elapse)
        {
            // Ceiling keeps the display from reaching 0:00 while time remains: 59.2 s left shows
            // 1:00, and 0.3 s shows 0:01.
            var seconds = (int)Math.Ceiling(Progress.TimeLeft);
            // Minutes are not padded and seconds always take two digits; e.g. 125 s gives 2:05.
            TimerText.SetText(string.Format("{0}:{1:00}", seconds / 60, seconds % 60));
        }
    }
}
