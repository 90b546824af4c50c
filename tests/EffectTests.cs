/*
 * Tests how HogFxManager plays queued steps over time. Start builds a level and wires the manager
 * to the GUI panels found in the scene. It then passes in every step the level queued at start,
 * runs one frame and hides the instruction. Run moves steps from Progress.FxProcessQueue into the
 * manager. Frames advances the manager and then the grid by 0.05 s each. The tests check when one
 * step lets the next begin and what the scene shows once the manager is idle.
 */
using System.Linq;
using DataBaseLib;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : TestLevel
{
    HogFxManager Fx;

    void Start(int sublevel)
    {
        StartBoard(sublevel);
        Fx = new HogFxManager(Grid, LoseWindowPanelGui.Find(this), WinWindowPanelGui.Find(ProfileManager, this), new FireworkManager(Scene.HogCenter, -18), DimmingPanelGui.Find(),
            InstructionWindowPanelGui.Find(Progress.StartSettings, GameplayMode.Normal, this), ScoreContainerGui.Find(Scene, this), new PipelineController(Progress, Grid.PipelineGameobject));
        Run(Progress.FxProcessQueue.Count);
        Progress.HideInstruction();
    }

    void Run(int steps)
    {
        while (steps-- > 0)
            Fx.Add(Progress.FxProcessQueue.Dequeue());
        Frames(1);
    }

    void Frames(int count)
    {
        while (count-- > 0)
        {
            Fx.OnUpdate(0.05f);
            Grid.OnUpdate(0.05f);
        }
    }

    ItemProgressRender Render(int index)
    {
        return Grid.Traverse().ElementAt(index);
    }

    /// <summary>
    /// The counter and click-blocker steps only set something, so the flyaway step after them
    /// already moves render 0 within one frame (0.05 s). Ten more frames leave the manager idle
    /// with the counter text at "4".
    /// </summary>
    [Fact]
    public void AStepThatOnlySetsSomethingLetsTheNextStartAtOnce()
    {
        Start(1);
        var before = Render(0).Position.X;
        Fx.Add(new SetCounterHogFxProcess(4));
        Fx.Add(new ClickBlockerFxProcess(Progress.ItemProgressList[1]));
        Fx.Add(new ItemFlyawayFxProcess(0));
        Frames(1);
        Assert.NotEqual(before, Render(0).Position.X);
        Frames(10);
        Assert.True(Fx.IsIdle);
        Assert.Equal("4", GameObject.Find("CounterPanelGui/CounterText").GetComponent<Text>().text);
    }

    /// <summary>
    /// On sublevel 3, hiding a restriction box holds the flyaway behind it. After 2 frames (0.1 s)
    /// render 0 has not moved and the manager is busy. By 6 more frames (0.4 s in all) it has
    /// moved.
    /// </summary>
    [Fact]
    public void AStepThatWaitsForAStatusHoldsTheNext()
    {
        Start(3);
        Frames(10);
        var before = Render(0).Position.X;
        Fx.Add(new HideRestrictionHogFxProcess(new Index1<RestrictionSet>(0)));
        Fx.Add(new ItemFlyawayFxProcess(0));
        Frames(2);
        Assert.Equal(before, Render(0).Position.X);
        Assert.False(Fx.IsIdle);
        Frames(6);
        Assert.NotEqual(before, Render(0).Position.X);
    }

    /// <summary>
    /// The record is attached as the trigger of a zero-length step queued behind a 0.3 s timeout.
    /// After 3 frames (0.15 s) the step has not started, so a 5 s update leaves its progress at 0.
    /// After 4 more frames (0.35 s) it has started, and the same 5 s update gives progress 0.5.
    /// </summary>
    [Fact]
    public void AStepsTriggerFiresWhenTheStepStarts()
    {
        Start(1);
        var record = new ItemQueueRecord(Progress.ItemProgressList[0]);
        Fx.Add(new TimeoutFxProcess(0.3f));
        Fx.Add(new TimeoutFxProcess(0f, record));
        Frames(3);
        record.OnUpdate(5f);
        Assert.Equal(0f, record.Progress);
        Frames(4);
        record.OnUpdate(5f);
        Assert.Equal(0.5f, record.Progress, 4);
    }

    /// <summary>
    /// Clicks copy 0 of group 0 on sublevel 2 and plays its steps for 40 frames (2 s). Every item
    /// of the set must end with its scene object inactive. The first two renders must line up in X
    /// once their Shift is removed, to one decimal place. The score must read 100 and the counter
    /// 1.
    /// </summary>
    [Fact]
    public void TheStepsOfAMatchHideTheItemsAndSetThePanels()
    {
        Start(2);
        var set = Progress.ItemProgressList.Where(i => i.Group == 0 && i.SetCopy == 0).ToList();
        var renders = set.Select(Grid.GetItem).ToList();
        Frames(10);
        foreach (var item in set)
            Progress.Click(item);
        Run(Progress.FxProcessQueue.Count);
        Frames(40);
        Assert.True(Fx.IsIdle);
        Assert.All(set, i => Assert.False(GameObject.Find("HogCenter").transform.Find(string.Format("HogItem_{0}_{1}", i.Layer, i.Index)).gameObject.activeSelf));
        Assert.Equal(renders[0].Position.X - renders[0].Shift.x, renders[1].Position.X - renders[1].Shift.x, 1);
        Assert.Equal("100", GameObject.Find("ScorePanelGui/ScoreText").GetComponent<Text>().text);
        Assert.Equal("1", GameObject.Find("CounterPanelGui/CounterText").GetComponent<Text>().text);
    }
}
