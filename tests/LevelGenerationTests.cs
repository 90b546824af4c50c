/*
 * Checks level-generation helpers as plain calls, with no scene. TraverseSplitColorSize builds the
 * item combinations for each set slot. GetMaterialTextureCoord picks texture corners per split and
 * mirror. GetRandomPosition must stay in bounds, and GetScaleFactor spreads sizes.
 * ItemTemplateCollection picks templates, and LevelStartSettingsCorrection overrides settings.
 * Corner and AssertCorner wrap the out-parameter API into a tuple and compare it to 4 decimal
 * places. Settings builds one fixed HogStartSettings with a chosen group count and match time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using GameLogic;
using UnityEngine;
using Utils;
using Xunit;

public class LevelGenerationTests
{
    /// <summary>
    /// The empty Maybe that is passed wherever a test gives no same-colour or same-size repeat.
    /// </summary>
    static readonly Maybe<ParamVariant> Nothing = Maybe<ParamVariant>.Nothing();

    /// <summary>
    /// A pair with every mode at Single gives exactly one combination for each of its two slots.
    /// Every combination has colour SinglePosition1 and SetIndex 0.
    /// </summary>
    [Fact]
    public void SingleModesGiveOneCombinationPerSlot()
    {
        var list = StartSettingsHelper.TraverseSplitColorSize(ParamVariant.Pair, SplitHogMode.Single, ColorHogMode.Single, Nothing, SizeHogMode.Single, Nothing, MirrorHogMode.Single).ToList();
        Assert.Equal(new[] { ParamValueVariant.PairPosition1, ParamValueVariant.PairPosition2 }, list.Select(c => c.SetParamValueVariant));
        Assert.All(list, c => Assert.Equal(ParamValueVariant.SinglePosition1, c.ColorParamValueVariant));
        Assert.All(list, c => Assert.Equal(0, c.SetIndex));
    }

    [Fact]
    public void PickDifferentFollowsTheSlotAndPickSameCrossesEveryValue()
    {
        // With PickDifferent, a triple gives three combinations, and each one takes its colour and
        // split from its own slot.
        var different = StartSettingsHelper.TraverseSplitColorSize(ParamVariant.Triple, SplitHogMode.SplitVertically, ColorHogMode.PickDifferent, Nothing, SizeHogMode.PickDifferent, Nothing, MirrorHogMode.PickDifferent).ToList();
        Assert.Equal(3, different.Count);
        Assert.All(different, c => Assert.Equal(c.SetParamValueVariant, c.ColorParamValueVariant));
        Assert.All(different, c => Assert.Equal(c.SetParamValueVariant, c.SplitParamValueVariant));

        // PickSame with a triple repeat crosses every value: 2 slots × 3 colours × 2 mirrors = 12
        // combinations. SetIndex counts 0 to 5 within each slot and starts again for the next.
        var same = StartSettingsHelper.TraverseSplitColorSize(ParamVariant.Pair, SplitHogMode.Single, ColorHogMode.PickSame, ParamVariant.Triple.ToJust(), SizeHogMode.Single, Nothing, MirrorHogMode.PickSame).ToList();
        Assert.Equal(2 * 3 * 2, same.Count);
        Assert.Equal(Enumerable.Range(0, 6).Concat(Enumerable.Range(0, 6)), same.Select(c => c.SetIndex));
        Assert.Equal(2, same.Select(c => c.MirrorParamValueVariant).Distinct().Count());
        // SizeHogMode.PickSame with no repeat given throws InvalidOperationException. The ToList
        // forces the enumeration that raises it.
        Assert.Throws<InvalidOperationException>(() => StartSettingsHelper.TraverseSplitColorSize(ParamVariant.Pair, SplitHogMode.Single, ColorHogMode.Single, Nothing, SizeHogMode.PickSame, Nothing, MirrorHogMode.Single).ToList());
    }

    static (Vector2, Vector2) Corner(ParamValueVariant value, SplitHogMode mode, ParamValueVariant mirror = ParamValueVariant.SinglePosition1)
    {
        HogHelper.GetMaterialTextureCoord(value, mode, mirror, out var corner1, out var corner2);
        return (corner1, corner2);
    }

    static void AssertCorner((Vector2, Vector2) actual, float x1, float y1, float x2, float y2)
    {
        Assert.Equal(x1, actual.Item1.x, 4);
        Assert.Equal(y1, actual.Item1.y, 4);
        Assert.Equal(x2, actual.Item2.x, 4);
        Assert.Equal(y2, actual.Item2.y, 4);
    }

    /// <summary>
    /// SplitNeither spans the whole texture. Mirror PairPosition2 swaps x, TriplePosition3 swaps y
    /// and QuadPosition4 swaps both. The split modes cut out halves, thirds or quarters: for
    /// example, QuadPosition2 under SplitCross gives x 0.5 to 1 and y 0 to 0.5. SinglePosition1
    /// under SplitCross still gives the full square. A pair slot under SplitCross throws
    /// ImpossibleCaseException, and so does an undefined mode value.
    /// </summary>
    [Fact]
    public void TextureCornersForEveryModeAndMirror()
    {
        AssertCorner(Corner(ParamValueVariant.PairPosition2, SplitHogMode.SplitNeither, ParamValueVariant.SinglePosition1), 0, 0, 1, 1);
        AssertCorner(Corner(ParamValueVariant.PairPosition1, SplitHogMode.SplitNeither, ParamValueVariant.PairPosition2), 1, 0, 0, 1);
        AssertCorner(Corner(ParamValueVariant.SinglePosition1, SplitHogMode.SplitNeither, ParamValueVariant.TriplePosition3), 0, 1, 1, 0);
        AssertCorner(Corner(ParamValueVariant.SinglePosition1, SplitHogMode.SplitNeither, ParamValueVariant.QuadPosition4), 1, 1, 0, 0);
        AssertCorner(Corner(ParamValueVariant.PairPosition2, SplitHogMode.SplitHorizontaly), 0, 0.5f, 1, 1);
        AssertCorner(Corner(ParamValueVariant.TriplePosition1, SplitHogMode.SplitVertically), 0, 0, 1 / 3f, 1);
        AssertCorner(Corner(ParamValueVariant.QuadPosition2, SplitHogMode.SplitCross), 0.5f, 0, 1, 0.5f);
        AssertCorner(Corner(ParamValueVariant.QuadPosition3, SplitHogMode.SplitCross), 0, 0.5f, 0.5f, 1);
        AssertCorner(Corner(ParamValueVariant.SinglePosition1, SplitHogMode.SplitCross), 0, 0, 1, 1);
        Assert.Throws<ImpossibleCaseException>(() => Corner(ParamValueVariant.PairPosition1, SplitHogMode.SplitCross));
        Assert.Throws<ImpossibleCaseException>(() => Corner(ParamValueVariant.PairPosition1, (SplitHogMode)99));
    }

    [Fact]
    public void RandomPositionsStayInTheirField()
    {
        // A fixed seed keeps the 200 draws per case the same on every run.
        var random = new System.Random(5);
        foreach (PositionHogMode mode in Enum.GetValues(typeof(PositionHogMode)))
        {
            foreach (var restriction in new[] { RestrictionHogMode.HogNoRestriction, RestrictionHogMode.Green })
            {
                // Figures jitter by up to 5% of the field past their unit square.
                var margin = mode == PositionHogMode.PositionClean || mode == PositionHogMode.PositionHeap ? 0f : 0.05f;
                var right = HogHelper.GetHogRight(restriction);
                for (var i = 0; i < 200; i++)
                {
                    var p = HogHelper.GetRandomPosition(random, mode, restriction, ParamValueVariant.QuadPosition4);
                    if (mode == PositionHogMode.PositionIsland)
                    {
                        Assert.InRange(p.x, -200f, 200f);
                        Assert.InRange(p.y, -200f, 200f);
                        continue;
                    }
                    // The x bounds reach past each edge by margin times the field width. The y
                    // bounds use margin × 1050, which is 52.5 units when margin is 0.05. Clean and
                    // heap positions get no margin at all.
                    Assert.InRange(p.x, HogHelper.HogLeft - margin * (right - HogHelper.HogLeft), right + margin * (right - HogHelper.HogLeft));
                    Assert.InRange(p.y, HogHelper.HogBottom - margin * 1050, HogHelper.HogTop + margin * 1050);
                }
            }
        }
        // With the DragableWithCard restriction, the field's right edge is 800.
        Assert.Equal(800f, HogHelper.GetHogRight(RestrictionHogMode.DragableWithCard));
    }

    [Fact]
    public void ScaleFactorSpreadsBySizeVariant()
    {
        // QuadPosition1 with 2 as the second argument gives 0.2. Under SplitCross, passing true
        // raises this to 0.3, and passing false keeps 0.2. Pair slots spread further:
        // PairPosition1 with 1 gives 0.75, and PairPosition2 with 3 gives 1.5.
        Assert.Equal(0.2f, HogHelper.GetScaleFactor(ParamValueVariant.QuadPosition1, 2, SplitHogMode.Single, true), 4);
        Assert.Equal(0.3f, HogHelper.GetScaleFactor(ParamValueVariant.QuadPosition1, 2, SplitHogMode.SplitCross, true), 4);
        Assert.Equal(0.2f, HogHelper.GetScaleFactor(ParamValueVariant.QuadPosition1, 2, SplitHogMode.SplitCross, false), 4);
        Assert.Equal(0.75f, HogHelper.GetScaleFactor(ParamValueVariant.PairPosition1, 1, SplitHogMode.Single, true), 4);
        Assert.Equal(1.5f, HogHelper.GetScaleFactor(ParamValueVariant.PairPosition2, 3, SplitHogMode.Single, true), 4);
    }

    [Fact]
    public void TemplateCollectionCyclesAndSkipsBananaTemplates()
    {
        var a = new ItemTemplate("atlas", 0, 0, 2, 2);
        var b = new ItemTemplate("atlas", 0, 1, 2, 2);
        var c = new ItemTemplate("atlas", 1, 0, 2, 2);
        var blocker = new ItemTemplate("blocker");
        // b sits in the fourth list, so GetItem skips it and cycles a, c, a, c. GetBananaModeItem
        // keeps returning b. The single blocker is handed out once, and the second request throws
        // ArgumentOutOfRangeException.
        var collection = new ItemTemplateCollection(new Index2<LevelSet>(1, 1), new List<ItemTemplate> { a, b, c }, new List<ItemTemplate> { blocker }, new List<ItemTemplate> { b }, new List<ItemTemplate>());
        Assert.Equal(new[] { a, c, a, c }, new[] { collection.GetItem(), collection.GetItem(), collection.GetItem(), collection.GetItem() });
        Assert.Equal(new[] { b, b }, new[] { collection.GetBananaModeItem(), collection.GetBananaModeItem() });
        Assert.Same(blocker, collection.GetBlocker());
        Assert.Throws<ArgumentOutOfRangeException>(() => collection.GetBlocker());

        // Here a sits in the fifth list and is skipped too, so GetItem gives b. With an empty
        // fourth list, GetBananaModeItem throws a plain Exception. Built from 0, 1, 2, 2, template
        // b covers x 0.5 to 1 and y 0 to 0.5, a quarter of the atlas.
        var noBanana = new ItemTemplateCollection(new Index2<LevelSet>(1, 1), new List<ItemTemplate> { a, b }, new List<ItemTemplate>(), new List<ItemTemplate>(), new List<ItemTemplate> { a });
        Assert.Same(b, noBanana.GetItem());
        Assert.Throws<Exception>(() => noBanana.GetBananaModeItem());
        Assert.Equal(new Vector2(0.5f, 0f), b.Corner1);
        Assert.Equal(new Vector2(1f, 0.5f), b.Corner2);
    }

    /// <summary>
    /// Every argument except the group count and match time is fixed, so a test can compare the
    /// other fields between two copies.
    /// </summary>
    internal static HogStartSettings Settings(int itemGroupCount, int matchTime)
    {
        return new HogStartSettings(new Index2<LevelSet>(2, 3), itemGroupCount, ParamVariant.Pair, SplitHogMode.SplitCross, ColorHogMode.PickSame, ParamVariant.Triple.ToJust(), SizeHogMode.PickDifferent, Nothing,
            AlphaHogMode.Transparent, RotationHogMode.RotationRandom, PositionHogMode.PositionHeap, RestrictionHogMode.Green, ActionHogMode.ActionWaste, BlockerHogMode.BlockerOn, ShuffleHogMode.ShuffleAfterMatch, BonusHogMode.BonusStar, BubbleHogMode.BubbleOn,
            2, matchTime, 30, new List<int> { 0 }, 1, 40, 2, 1.5f, 3, 0.8f, MirrorHogMode.PickSame);
    }

    /// <summary>
    /// GetCorrected must change ItemGroupCount and MatchTimeS only. Reflection checks every other
    /// public field against the original. LevelStartSettingsCorrectionComparer sorts corrections by
    /// ascending Complexity.
    /// </summary>
    [Fact]
    public void CorrectionReplacesOnlyGroupCountAndMatchTime()
    {
        var original = Settings(4, 120);
        var corrected = new LevelStartSettingsCorrection { HogStartSettings = original, ItemGroupCount = 6, MatchTime = 90, Complexity = 2 }.GetCorrected();
        Assert.Equal(6, corrected.ItemGroupCount);
        Assert.Equal(90, corrected.MatchTimeS);
        foreach (var field in typeof(HogStartSettings).GetFields().Where(f => f.Name != "ItemGroupCount" && f.Name != "MatchTimeS"))
            Assert.Equal(field.GetValue(original), field.GetValue(corrected));

        var list = new List<LevelStartSettingsCorrection> { new LevelStartSettingsCorrection { Complexity = 3 }, new LevelStartSettingsCorrection { Complexity = 1 }, new LevelStartSettingsCorrection { Complexity = 2 } };
        list.Sort(new LevelStartSettingsCorrectionComparer());
        Assert.Equal(new[] { 1f, 2f, 3f }, list.Select(x => x.Complexity));
    }
}
