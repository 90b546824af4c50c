/*
 * Plays the game end to end through Program's text commands "wait", "look", "press" and "click".
 * The assertions check the text that "look" returns. Items turns each "item HogItem_L_I at X,Y
 * size WxH" entry into a centred rectangle, and Covers tests a point against it. Start clears
 * PlayerPrefs, waits, checks the first task text and presses the instruction's OK. With this, each
 * test begins on the first level with its items in play.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ExampleTests
{
    class ShownItem
    {
        public int Layer;
        public float X, Y, Width, Height;

        /// <summary>
        /// The test is strict, so a point exactly on an edge is not covered. For example, with X =
        /// 100 and Width = 40, only x in the open range (80, 120) counts.
        /// </summary>
        public bool Covers(float x, float y)
        {
            return System.Math.Abs(x - X) < Width / 2f && System.Math.Abs(y - Y) < Height / 2f;
        }
    }

    static List<ShownItem> Items(string look)
    {
        // Each entry must end with a space after the height, or it is not matched. Numbers are
        // parsed with the invariant culture, so a dot always marks decimals.
        return Regex.Matches(look, @"item HogItem_(\d+)_\d+ at (\S+),(\S+) size (\S+)x(\S+) ").Select(m => new ShownItem
        {
            Layer = int.Parse(m.Groups[1].Value),
            X = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
            Y = float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture),
            Width = float.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture),
            Height = float.Parse(m.Groups[5].Value, CultureInfo.InvariantCulture)
        }).ToList();
    }

    static Program Start()
    {
        PlayerPrefs.DeleteAll();
        Input.SetMouseButton(false);
        var program = new Program();
        program.Execute("wait 1");
        Assert.Contains("text InstructionWindowPanelGui/TaskText: Find the items.", program.Execute("look"));
        Assert.Equal("", program.Execute("press InstructionWindowPanelGui/OkButton"));
        program.Execute("wait 1");
        return program;
    }

    [Fact]
    public void ClickingWhatLookShowsWinsTheFirstLevelAndStartsTheNext()
    {
        var program = Start();
        var look = program.Execute("look");
        Assert.Equal(15, Items(look).Count);
        // Plays up to five rounds of clicks. It stops as soon as the win message appears in the
        // look text.
        for (var round = 0; round < 5 && !look.Contains("text WinWindowPanelGui/MessageText"); round++)
        {
            var items = Items(look);
            // Higher layers are treated as lying on top. Going from the top down, an item is
            // clicked only where no higher-layered item covers it.
            foreach (var item in items.OrderByDescending(i => i.Layer))
            {
                // Candidate points form a 13 by 13 grid at offsets from −6 to 6 steps of 8% of the
                // item's size, which reaches 48% either way and stays inside the rectangle. For
                // Width 50, the step is 4 and x runs from X − 24 to X + 24. The first free point,
                // which starts at the lower-left corner of the grid, is clicked.
                var free = Enumerable.Range(-6, 13).SelectMany(dx => Enumerable.Range(-6, 13).Select(dy => (x: item.X + dx * item.Width * 0.08f, y: item.Y + dy * item.Height * 0.08f)))
                    .Where(p => !items.Any(other => other.Layer > item.Layer && other.Covers(p.x, p.y))).ToList();
                if (free.Count > 0)
                    program.Execute(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", free[0].x, free[0].y));
            }
            program.Execute("wait 2");
            look = program.Execute("look");
        }
        Assert.Contains("text WinWindowPanelGui/MessageText: Well done! You completed this level.", look);
        program.Execute("wait 1");
        // One second after the win, the counter reads 5.
        Assert.Contains("text CounterPanelGui/CounterText: 5", program.Execute("look"));
        program.Execute("press WinWindowPanelGui/OkButton");
        program.Execute("wait 1");
        Assert.Contains("text InstructionWindowPanelGui/TaskText: Find the pairs.", program.Execute("look"));
    }

    /// <summary>
    /// Waiting 91 s runs past the level's 1:30 timer. The timer then reads 0:00, the lose message
    /// shows and no items are listed. Pressing OK restarts the level with the instruction, a fresh
    /// 1:30 and all 15 items.
    /// </summary>
    [Fact]
    public void TheLevelIsLostWhenTheTimeRunsOutAndItsOkRestartsIt()
    {
        var program = Start();
        program.Execute("wait 91");
        var look = program.Execute("look");
        Assert.Contains("text LoseWindowPanelGui/MessageText: Time is up! You failed this level.", look);
        Assert.Contains("text TimerPanelGui/TimerText: 0:00", look);
        Assert.Empty(Items(look));
        program.Execute("press LoseWindowPanelGui/OkButton");
        program.Execute("wait 1");
        look = program.Execute("look");
        Assert.Contains("text InstructionWindowPanelGui/TaskText: Find the items.", look);
        Assert.Contains("text TimerPanelGui/TimerText: 1:30", look);
        Assert.DoesNotContain("LoseWindowPanelGui", look);
        Assert.Equal(15, Items(look).Count);
    }
}
