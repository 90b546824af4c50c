/*
 * Checks the utility library by driving each type through a short scripted timeline and asserting
 * the values it reaches. Covers animated values, animators, change-tracking values, a binary
 * converter, hex-grid coordinates, config parsing, path and string helpers, floored arithmetic,
 * composable timed processes, weighted random picks, a replaying weak sender, and 2D transforms.
 * Each test builds its own objects, so no state is shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils;
using Xunit;

public class AnimatedValueTests
{
    [Fact]
    public void MoveableBoolRisesAtItsSpeedOrSnaps()
    {
        var value = new MoveableBool(false);
        // With these speeds the value rises at 2 per second and falls at 1 per second, as the
        // asserts below show: 0.25 s of rising gives 0.5, and 0.5 s of falling from 1 also gives
        // 0.5.
        value.SetSpeed(2f, 1f);
        var status = value.SetWithProcessStatus(true);
        value.OnUpdate(0.25f);
        Assert.Equal(0.5f, value.ValueFloat, 4);
        Assert.False(status.Ended);
        // Another 0.5 s would carry the value past 1, so it stops at 1 and the process reports its
        // end.
        value.OnUpdate(0.5f);
        Assert.True(value.IsOne());
        Assert.True(status.Ended);
        value.Set(false);
        value.OnUpdate(0.5f);
        Assert.Equal(0.5f, value.ValueFloat, 4);
        // ForUrgent snaps straight to zero instead of easing down.
        value.Set(false, MoveableProcessType.ForUrgent);
        Assert.True(value.IsZero());
        // Priority does not move ValueFloat at once, yet IsZero already turns false.
        value.Set(true, MoveableProcessType.Priority);
        Assert.False(value.IsZero());
        Assert.Equal(0f, value.ValueFloat);
    }

    [Fact]
    public void MoveableFloatMovesBySpeedOrByTime()
    {
        var value = new MoveableFloat(0f);
        // Speed-based move at 2 units per second, so reaching 4 from 0 takes two 1 s updates.
        value.MoveTo(4f, 2f, Helper.Trivial);
        value.OnUpdate(1f);
        Assert.Equal(2f, value.Current, 4);
        value.OnUpdate(1f);
        Assert.Equal(4f, value.Current, 4);
        Assert.False(value.IsMoving);

        // The second argument acts as a rate: 0.125 s times 4 is half the way, taking 4 down to 2.
        var status = value.MoveToWithConstTime(0f, 4f, Helper.Trivial);
        value.OnUpdate(0.125f);
        Assert.Equal(2f, value.Current, 4);
        value.OnUpdate(0.125f);
        Assert.True(status.Ended);
        // Immediately needs no process, so null comes back and the value jumps to 7.
        Assert.Null(value.MoveToWithConstTime(7f, 1f, Helper.Trivial, MoveableProcessType.Immediately));
        Assert.Equal(7f, value.Current);

        // Lowering MaxValue below the current 7 clamps it to 5 on the next update, even with a
        // zero step.
        value.MaxValue = 5f;
        value.OnUpdate(0f);
        Assert.Equal(5f, value.Current);
        value.OnUpdate(0f);
        value.OnUpdate(0f);
        // Inertia after zero-length steps leaves the value at the 5 cap.
        value.MoveByInertia();
        value.OnUpdate(0.5f);
        Assert.Equal(5f, value.Current);
    }

    [Fact]
    public void MoveableFloatCycleTakesTheShorterWay()
    {
        var angle = new MoveableFloatCycle(0.1f);
        // From 0.1 to 2π − 0.1 the short way goes backwards by 0.2 through zero instead of
        // forwards by almost 2π.
        angle.MoveToWithConstTime(2f * (float)Math.PI - 0.1f, 2f, Helper.Trivial);
        angle.OnUpdate(0.25f);
        // Halfway through, the angle sits at the wrap point and is reported near 2π rather than
        // near zero.
        Assert.InRange(angle.Current, 2f * (float)Math.PI - 0.1f, 2f * (float)Math.PI + 0.1f);
        angle.OnUpdate(0.5f);
        Assert.False(angle.IsMoving);
    }

    [Fact]
    public void MoveableIntJumpsWhileItsFloatFollows()
    {
        var value = new MoveableInt();
        value.MoveTo(10, 2f, Helper.Trivial);
        // The integer takes its target at once, and only the float animates: 0.25 s at rate 2 is
        // half of 0 to 10.
        Assert.Equal(10, value.CurrentInt);
        value.OnUpdate(0.25f);
        Assert.Equal(5f, value.CurrentFloat, 4);
        value.Shift(5, 2f, Helper.Trivial);
        // The first shift targets 15 and the second, with the extra flag, reaches 20 and brings
        // the float there at once.
        value.Shift(5, 2f, Helper.Trivial, true);
        Assert.Equal(20, value.CurrentInt);
        Assert.Equal(20f, value.CurrentFloat);

        // Four steps over 360, so each step is 90.
        var cycle = new MoveableIntCycle(4, 360f);
        cycle.Set(3);
        cycle.Shift(1, 2f, Helper.Trivial);
        // Shifting 3 by 1 wraps to 0, but the float moves from 270 onwards to 360 instead of back
        // to 0.
        Assert.Equal(0, cycle.CurrentInt);
        cycle.OnUpdate(0.25f);
        // Halfway from 270 to 360 is 315, reported as −45.
        Assert.Equal(-45f, cycle.CurrentFloat, 3);
        cycle.OnUpdate(1f);
        Assert.Equal(0f, cycle.CurrentFloat, 3);
        // SkipProcess wraps 0 down to 3 and sets the float to 270 with no animation.
        cycle.Shift(-1, 1f, Helper.Trivial, MoveableProcessType.SkipProcess);
        Assert.Equal(3, cycle.CurrentInt);
        Assert.Equal(270f, cycle.CurrentFloat, 3);
    }

    [Fact]
    public void AnimatorsFinishOnceAndLoopWhileEnabled()
    {
        var animator = new SimpleAnimator(1f);
        animator.Start();
        animator.OnUpdate(0.5f);
        Assert.True(animator.InProgress);
        Assert.Equal(0.5f, animator.Progress, 4);
        // The extra time is clamped, so progress ends at exactly 1.
        animator.OnUpdate(0.75f);
        Assert.True(animator.Finished);
        Assert.Equal(1f, animator.Progress);
        // Finished is true for one update only, after which the animator is idle.
        animator.OnUpdate(0.1f);
        Assert.False(animator.Finished);
        Assert.False(animator.InProgress);

        var loop = new LoopSimpleAnimator(0.5f);
        loop.SetEnable(true);
        loop.OnUpdate(0.1f);
        Assert.True(loop.Started);
        // An enabled loop restarts after its 0.5 s run and stays in progress.
        loop.OnUpdate(0.6f);
        loop.OnUpdate(0.1f);
        Assert.True(loop.InProgress);
        // Disabling does not cut the current run short; the loop stops once that run ends.
        loop.SetEnable(false);
        loop.OnUpdate(0.6f);
        loop.OnUpdate(0.1f);
        Assert.False(loop.InProgress);
    }

    [Fact]
    public void VersionsReportChangesOnly()
    {
        var flag = new VersionBool(false);
        // Setting the value it already holds still counts as a change the first time.
        flag.Set(false);
        Assert.True(flag.Changed);
        flag.Set(true);
        Assert.True(flag.BecomeTrue());
        flag.Set(true);
        Assert.False(flag.Changed);
        Assert.False(flag.BecomeTrue());
        flag.Set(false);
        Assert.True(flag.BecomeFalse());

        var level = new VersionFloat01(0f);
        level.Set(0.5f);
        Assert.True(level.Changed);
        // A step this small from 0.5 is not reported as a change.
        level.Set(0.505f);
        Assert.False(level.Changed);
        // Values this close to 1 are stored as 1.
        level.Set(0.995f);
        Assert.Equal(1f, level.CurrentValue);

        var text = new VersionValue<string>("a");
        text.Set("a");
        Assert.True(text.Changed);
        text.Set("a");
        Assert.False(text.Changed);
        // After Reset, setting the same value counts as a change again.
        text.Reset();
        text.Set("a");
        Assert.True(text.Changed);
        // Null is accepted, and a repeated null is not a change.
        text.Set(null);
        Assert.True(text.Changed);
        text.Set(null);
        Assert.False(text.Changed);
    }
}

public class UtilsTests
{
    class Converter : BinaryConverter<object>
    {
        /// <summary>
        /// The type list passed to the base is the set of types this converter can write; Serialize
        /// of any other type throws.
        /// </summary>
        public Converter(int label) : base(label, typeof(string), typeof(List<int>)) { }

        /// <summary>
        /// Registers one writer and reader per supported type.
        /// </summary>
        protected override void AddReaderWriter()
        {
            AddReaderWriter<string>((w, s) => Write(w, s), ReadString);
            AddReaderWriter<List<int>>((w, l) => Write(w, l), ReadListInt);
        }
    }

    [Fact]
    public void BinaryConverterRoundTripsAndRefusesForeignData()
    {
        var converter = new Converter(513);
        var bytes = converter.Serialize(new List<int> { 1, -2, 300 }).ToArray();
        // The first five bytes of the stream are fixed for this converter and list type.
        Assert.Equal(new[] { 1, 2, 0, 0, 1 }, bytes.Take(5).Select(b => (int)b));
        Assert.Equal(new List<int> { 1, -2, 300 }, converter.Deserialize(bytes));
        Assert.Equal("hex", converter.Deserialize(converter.Serialize("hex").ToArray()));
        // A converter built with another number refuses bytes written by this one.
        Assert.Throws<Exception>(() => new Converter(7).Deserialize(bytes));
        Assert.Throws<Exception>(() => converter.Serialize(3.5));
        // Altering one header byte also makes Deserialize throw.
        bytes[4] = 9;
        Assert.Throws<Exception>(() => converter.Deserialize(bytes));
    }

    /// <summary>
    /// Minimal coordinate, so the grid extension methods can be tested on plain numbers.
    /// </summary>
    struct Cell : ICellCoord<Cell>
    {
        public int Column, Row;
        public Cell Create(int column, int row) { return new Cell { Column = column, Row = row }; }
        public int GetColumn() { return Column; }
        public int GetRow() { return Row; }
    }

    [Fact]
    public void HexGridDistancesOrbitsAndDirections()
    {
        var origin = new Cell();
        Assert.Equal(3, origin.GetDistance(origin.Create(2, -1)));
        Assert.Equal(2, origin.GetDistance(origin.Create(2, 2)));
        Assert.Equal(3, origin.GetDistance(origin.Create(-3, 0)));
        var orbit = origin.TraverseOrbit(2).ToList();
        // An orbit of radius 2 holds 1 + 6 + 12 = 19 cells, each once and none farther than 2.
        Assert.Equal(19, orbit.Count);
        Assert.Equal(19, orbit.Distinct().Count());
        Assert.All(orbit, c => Assert.InRange(origin.GetDistance(c), 0, 2));
        for (var d = 0; d < 6; d++)
        {
            Assert.Equal(1, origin.GetDistance(origin.GetDirection(d)));
            // Stepping in direction d and then in d + 3 mod 6 returns to the start, so opposite
            // directions are three apart.
            Assert.Equal(origin, origin.GetDirection(d).GetDirection((d + 3) % 6));
        }
        // Only directions 0 to 5 exist.
        Assert.Throws<InvalidOperationException>(() => origin.GetDirection(6));
        Assert.Equal(origin.Create(-1, 2), origin.Create(1, -2).GetOpposite());
    }

    [Fact]
    public void ConfigReadsRepeatedKeysAndSkipsBadLines()
    {
        // Repeated keys keep all their values in order, and "d=" gives an empty value. The line
        // without '=' and the "c=x=y" line add no key, leaving exactly three.
        var config = new Config("a=1\r\nb=2\r\na=3\r\nnot a line\r\nc=x=y\nd=\r\n");
        Assert.Equal(new[] { "1", "3" }, config.Dictionary["a"]);
        Assert.Equal(new[] { "2" }, config.Dictionary["b"]);
        Assert.Equal(new[] { "" }, config.Dictionary["d"]);
        Assert.False(config.Dictionary.ContainsKey("c"));
        Assert.Equal(3, config.Dictionary.Count);
    }

    [Fact]
    public void FilePathHelpersSplitPaths()
    {
        Assert.Equal("dir/file", "dir/file.txt".RemoveExtension());
        Assert.Equal("file.txt", "a/dir/file.txt".RemovePath());
        Assert.Equal("a/dir/", "a/dir/file.txt".GetPath());
        // GetFileName also splits on backslashes.
        Assert.Equal("file.txt", "c:\\dir\\file.txt".GetFileName());
        // SplitLeft cuts at the first separator and SplitRight fails when there is none, leaving
        // left null.
        Assert.True("k=v=w".SplitLeft('=', out var left, out var right));
        Assert.Equal(("k", "v=w"), (left, right));
        Assert.False("kv".SplitRight('=', out left, out right));
        Assert.Null(left);
        // A name with no directory part makes GetPath and GetFileName throw.
        Assert.Throws<Exception>(() => "file.txt".GetPath());
        Assert.Throws<Exception>(() => "file.txt".GetFileName());
    }

    [Fact]
    public void HelperDividesNegativesDownward()
    {
        // Division rounds down, so −7 / 3 gives −3, and −7 − 3 × (−3) leaves 2.
        Assert.Equal(2, Helper.Mod(-7, 3));
        Assert.Equal(0, Helper.Mod(-6, 3));
        Assert.Equal(-4, Helper.Div(-7, 2));
        Assert.Equal(-3, Helper.Div(-6, 2));
        // Floats follow the same rule: −0.1 rounds down to −1, and −0.5 mod 2 is 1.5.
        Assert.Equal(-1, Helper.Div(-0.1f, 1f));
        Assert.Equal(1.5f, Helper.Mod(-0.5f, 2f), 4);
    }

    [Fact]
    public void ProcessesRunInSequenceOrTogether()
    {
        var log = new List<float>();
        // Each call steps the combined process by the given time and returns true once every
        // process has ended in order.
        var sequence = new[] { Helper.Delay(1f), Helper.Delay(1f, log.Add) }.Sequence();
        Assert.False(sequence(0.6f));
        Assert.False(sequence(0.6f));
        Assert.False(sequence(0.6f));
        Assert.True(sequence(0.6f));
        // The callback sees 0, 0.6 and 1.2, so the second delay starts from zero on the tick the
        // first ends, and the first's 0.2 surplus is not carried over.
        Assert.Equal(new[] { 0f, 0.6f, 1.2f }, log.Select(x => (float)Math.Round(x, 2)));

        var all = new[] { Helper.Delay(0.5f), Helper.Delay(1f) }.WaitAll();
        // After 0.75 s only the 0.5 s delay is done. After 1.5 s both are, so the second call
        // returns true.
        Assert.False(all(0.75f));
        Assert.True(all(0.75f));
    }

    [Fact]
    public void RandomHelpersKeepTheirItems()
    {
        // A fixed seed keeps the picks and the shuffle repeatable.
        var random = new Random(1);
        var weights = new Dictionary<string, float> { { "never", 0f }, { "often", 3f }, { "rare", 1f } };
        var picks = Enumerable.Range(0, 400).Select(_ => weights.GetRandomWithWeight(random)).ToList();
        // A zero weight is never picked, and a weight of 3 beats a weight of 1 over 400 draws.
        Assert.DoesNotContain("never", picks);
        Assert.True(picks.Count(p => p == "often") > picks.Count(p => p == "rare"));

        var list = Enumerable.Range(0, 20).ToList();
        list.Shuffle(random);
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(x => x));
        Assert.NotEqual(Enumerable.Range(0, 20), list);
    }

    [Fact]
    public void WeakSenderReplaysHistoryAndStopsAfterUnregister()
    {
        // The true argument makes the sender keep history, so a message sent before Register still
        // reaches the receiver.
        var sender = new WeakSender<int>(true);
        sender.Send(1);
        var receiver = new WeakReceiver<int>();
        sender.Register(receiver);
        sender.Send(2);
        var seen = new List<(int, bool)>();
        Assert.True(receiver.Dispatch((m, justInited) => { seen.Add((m, justInited)); return true; }));
        // Both the replayed message and the new one arrive flagged as just initialized.
        Assert.Equal(new[] { (1, true), (2, true) }, seen);
        receiver.Unregister();
        sender.Send(3);
        // After Unregister, later sends are not delivered and Dispatch returns false.
        Assert.False(receiver.Dispatch((m, j) => true));
        Assert.False(receiver.Registered);
    }

    [Fact]
    public void VecAndTransRotateAndCompose()
    {
        var v = new Vec(1, 0).Rotate(Math.PI / 2);
        Assert.Equal(0, v.X, 6);
        Assert.Equal(1, v.Y, 6);
        var t = new Trans(new Vec(1, 0), Math.PI / 2);
        var child = new Trans(new Vec(1, 0), 0.3);
        // The child offset (1, 0) rotated by π/2 becomes (0, 1), and adding the parent's (1, 0)
        // gives (1, 1).
        var composed = t.Mult(child);
        Assert.Equal(1, composed.Position.X, 6);
        Assert.Equal(1, composed.Position.Y, 6);
        // Div undoes Mult with the same child, recovering the parent.
        var back = composed.Div(child);
        Assert.Equal(t.Position.X, back.Position.X, 6);
        Assert.Equal(t.Rotation, back.Rotation, 6);
        // A transform composed with its Back gives identity.
        var identity = t.Mult(t.Back());
        Assert.Equal(0, identity.Position.X, 6);
        Assert.Equal(0, identity.Position.Y, 6);
        Assert.Equal(0, identity.Rotation, 6);
        // (0, 2) rotated by π/2 is (−2, 0), and moving by (1, 0) gives (−1, 0).
        var point = t.Mult(new Vec(0, 2));
        Assert.Equal(-1, point.X, 6);
        Assert.Equal(0, point.Y, 6);
    }
}
