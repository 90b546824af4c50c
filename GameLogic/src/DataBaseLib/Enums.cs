/*
 * Holds the named values shared by the data and the game code. GameplayMode is parsed from the
 * config by member name, so renaming its members breaks that parse.
 */
namespace DataBaseLib
{
    public enum ParamVariant
    {
        Single,
        Pair,
        Triple,
        Quad
    }

    public enum ParamValue
    {
        Position1,
        Position2,
        Position3,
        Position4
    }

    /// <summary>
    /// Each member pairs a ParamVariant with one of its positions: one for Single, two for Pair,
    /// three for Triple and four for Quad, ten in all.
    /// </summary>
    public enum ParamValueVariant
    {
        SinglePosition1,
        PairPosition1,
        PairPosition2,
        TriplePosition1,
        TriplePosition2,
        TriplePosition3,
        QuadPosition1,
        QuadPosition2,
        QuadPosition3,
        QuadPosition4
    }

    public enum SplitHogMode
    {
        SplitNeither,
        /// <summary>
        /// Single is an alias of SplitNeither with the same value 0, so the two compare equal and
        /// SplitHorizontaly stays 1.
        /// </summary>
        Single = SplitNeither,
        SplitHorizontaly,
        SplitVertically,
        SplitCross
    }

    /// <summary>
    /// PickDifferent gives each slot of a set its own size; PickSame lays every size for every
    /// slot and a set is picked in one size.
    /// </summary>
    public enum SizeHogMode
    {
        Single,
        PickDifferent,
        PickSame
    }

    public enum ColorHogMode
    {
        Single,
        PickDifferent,
        PickSame
    }

    public enum MirrorHogMode
    {
        Single,
        PickDifferent,
        PickSame
    }

    public enum AlphaHogMode
    {
        Solid,
        Transparent
    }

    public enum PositionHogMode
    {
        PositionClean,
        PositionIsland,
        PositionHeap,
        PositionRound,
        PositionCross,
        PositionSquare,
        PositionTriangle
    }

    public enum RestrictionHogMode
    {
        HogNoRestriction,
        Green,
        DragableWithCard
    }

    public enum RotationHogMode
    {
        RotationNone,
        RotationRandom
    }

    public enum ActionHogMode
    {
        ActionNone,
        ActionWaste
    }

    public enum BlockerHogMode
    {
        BlockerNone,
        BlockerOn
    }

    public enum ShuffleHogMode
    {
        ShuffleNone,
        ShuffleAfterMatch
    }

    public enum BonusHogMode
    {
        BonusNone,
        BonusStar
    }

    public enum BubbleHogMode
    {
        BubbleNone,
        BubbleOn
    }

    /// <summary>
    /// Normal is member 0, the default value of the type.
    /// </summary>
    public enum GameplayMode
    {
        Normal,
        Expert
    }

    public enum MusicType
    {
        Gameplay
    }

    public enum SoundType
    {
        /// <summary>
        /// button is the sound the hint button plays on click.
        /// </summary>
        button,
        VoiceButton1,
        WallHighlight
    }

    public enum LocalizedTextType
    {
        close,
        Instruction,
        YouFailedThisLevel,
        /// <summary>
        /// Hint is the tooltip text of the hint button.
        /// </summary>
        Hint,
        Score,
        YouCompletedThisLevel,
        FindItems,
        FindPairs,
        FindTriples,
        FindQuads,
        Normal,
        Expert,
        MainMenu
    }
}
