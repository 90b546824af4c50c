/*
 * Places, sizes, tints and scatters items on a bounded two-dimensional board and supplies small
 * sequence and option-wrapping extensions. Each placement call takes an option enum and picks its
 * value in a switch, throwing ImpossibleCaseException for an unlisted value. Random positions come
 * from a caller-supplied System.Random. Most shapes are first sampled in a unit square and then
 * mapped onto the board by TransformPosition, whose right edge depends on the restriction mode.
 * HogItemCombination is an immutable record of the parameter variants chosen for one item.
 */
using System;
using System.Collections.Generic;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public static partial class HogHelper
    {
        /// <summary>
        /// Vertical board bounds used by TransformPosition: unit y is mapped between HogBottom and
        /// HogTop.
        /// </summary>
        public const float HogTop = 550;
        public const float HogBottom = -500;
        /// <summary>
        /// The left edge is fixed; the right edge is chosen by GetHogRight, so the board is
        /// symmetric about x = 0 only without restriction (-1150 to 1150) and narrower on the right
        /// with it (-1150 to 800).
        /// </summary>
        public const float HogLeft = -1150;
        public const float HogRightRestriction = 800;
        public const float HogRightNoRestriction = 1150;

        public const int HogItemLayer = 9;
        /// <summary>
        /// Bit mask for the item layer, 1 &lt;&lt; 9 = 512, for use where a mask of layers is
        /// expected rather than a layer index.
        /// </summary>
        public const int HogItemMask = 1 << HogItemLayer;

        /// <summary>
        /// Keeps x and y and derives depth from the layer, so higher layers get more negative z:
        /// layer 0 gives -0.1 and layer 4 gives -0.5.
        /// </summary>
        public static XVector3<HogCenterLinearSpace3> GetItemPosition(Vector3 position, int layer)
        {
            return new XVector3<HogCenterLinearSpace3>(position.x, position.y, (layer + 1) * -0.1f);
        }

        /// <summary>
        /// Same x and y as GetItemPosition but at a fixed z of -17, far beyond the depth any small
        /// layer index would reach.
        /// </summary>
        public static XVector3<HogCenterLinearSpace3> GetItemPositionMatch(Vector3 position)
        {
            return new XVector3<HogCenterLinearSpace3>(position.x, position.y, -17f);
        }

        /// <summary>
        /// Wraps the value unconditionally, null included; use ToMaybe when null must become
        /// Nothing.
        /// </summary>
        public static Maybe<T> ToJust<T>(this T value)
        {
            return new Maybe<T>(value);
        }

        /// <summary>
        /// A null reference becomes Maybe.Nothing, anything else is wrapped; restricted to
        /// reference types so the null check is meaningful.
        /// </summary>
        public static Maybe<T> ToMaybe<T>(this T obj) where T : class
        {
            if (obj == null)
                return Maybe<T>.Nothing();
            return new Maybe<T>(obj);
        }

        #region GetTextureCoord

        /// <summary>
        /// Dispatches by split mode to fill two texture corners; the unsplit case reads mirrorValue
        /// instead of paramValueVariant, while horizontal and vertical splits share one routine
        /// that receives the mode.
        /// </summary>
        public static void GetMaterialTextureCoord(ParamValueVariant paramValueVariant, SplitHogMode splitHogMode, ParamValueVariant mirrorValue, out Vector2 corner1, out Vector2 corner2)
        {
            switch (splitHogMode)
            {
                case SplitHogMode.SplitNeither:
                    GetMaterialTextureCoordSingle(mirrorValue, out corner1, out corner2);
                    break;
                case SplitHogMode.SplitHorizontaly:
                case SplitHogMode.SplitVertically:
                    GetMaterialTextureCoordSplit(paramValueVariant, splitHogMode, out corner1, out corner2);
                    break;
                case SplitHogMode.SplitCross:
                    GetMaterialTextureCoordSplitCross(paramValueVariant, out corner1, out corner2);
                    break;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        #endregion
        #region GetScaleFactor

        /// <summary>
        /// A sizeHogModeVariant of 1 gives index 1, and any other value gives 2, which doubles the
        /// spread. Pickable items in cross-split mode are scaled by 1.5. Example: QuadPosition1
        /// with index 2 is 1 - 0.8 = 0.2, and pickable in SplitCross it becomes 0.3. With index 1,
        /// PairPosition1 and PairPosition2 give 0.75 and 1.25.
        /// </summary>
        public static float GetScaleFactor(ParamValueVariant paramValueVariant, int sizeHogModeVariant, SplitHogMode splitHogMode, bool pickable)
        {
            var index = sizeHogModeVariant != 1 ? 2 : 1;
            var factor = !pickable || splitHogMode != SplitHogMode.SplitCross
                ? 1f
                : 1.5f;
            switch (paramValueVariant)
            {
                case ParamValueVariant.SinglePosition1:
                    return 1 * factor;
                case ParamValueVariant.PairPosition1:
                    return (1 - 0.25f * index) * factor;
                case ParamValueVariant.PairPosition2:
                    return (1 + 0.25f * index) * factor;
                case ParamValueVariant.TriplePosition1:
                    return (1 - 0.25f * index) * factor;
                case ParamValueVariant.TriplePosition2:
                    return 1 * factor;
                case ParamValueVariant.TriplePosition3:
                    return (1 + 0.25f * index) * factor;
                case ParamValueVariant.QuadPosition1:
                    return (1 - 0.4f * index) * factor;
                case ParamValueVariant.QuadPosition2:
                    return (1 - 0.1f * index) * factor;
                case ParamValueVariant.QuadPosition3:
                    return (1 + 0.1f * index) * factor;
                case ParamValueVariant.QuadPosition4:
                    return (1 + 0.4f * index) * factor;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        #endregion
        #region GetAlpha

        public static float GetAlpha(AlphaHogMode alphaHogMode)
        {
            // Only AlphaHogMode.Solid is opaque; every other mode gets 0.7.
            return alphaHogMode == AlphaHogMode.Solid ? 1f : 0.7f;
        }

        #endregion
        #region GetRandomPosition

        /// <summary>
        /// Maps a unit-square point onto the board through Interpolate, x between HogLeft and the
        /// mode's right edge and y between HogBottom and HogTop; z is always 0.
        /// </summary>
        static Vector3 TransformPosition(Vector2 pos, RestrictionHogMode restrictionHogMode)
        {
            return new Vector3(
                    pos.x.Interpolate(HogLeft, GetHogRight(restrictionHogMode)),
                pos.y.Interpolate(HogBottom, HogTop),
                0);
        }

        /// <summary>
        /// Samples a board position for the chosen layout. setParam is used only by the heap mode,
        /// and restrictionHogMode is ignored by the island mode.
        /// </summary>
        public static Vector3 GetRandomPosition
            (System.Random random, PositionHogMode positionHogMode, RestrictionHogMode restrictionHogMode, ParamValueVariant setParam)
        {
            switch (positionHogMode)
            {
                // Two independent uniform samples, so items spread over the whole allowed board.
                case PositionHogMode.PositionClean:
                    return TransformPosition(
                        new Vector2((float)random.NextDouble(), (float)random.NextDouble())
                        , restrictionHogMode);
                // Samples directly in board units within 200 of the origin, bypassing
                // TransformPosition and the board bounds.
                case PositionHogMode.PositionIsland:
                    return new Vector3(
                            ((float)random.NextDouble()).Interpolate(-200, 200),
                            ((float)random.NextDouble()).Interpolate(-200, 200),
                            0);
                case PositionHogMode.PositionHeap:
                    return TransformPosition(GetHeapPosition(random, setParam), restrictionHogMode);
                case PositionHogMode.PositionRound:
                    return TransformPosition(GetFigureRandomPosition(random, FigureRound), restrictionHogMode);
                case PositionHogMode.PositionCross:
                    return TransformPosition(GetFigureRandomPosition(random, FigureCross), restrictionHogMode);
                case PositionHogMode.PositionSquare:
                    return TransformPosition(GetFigureRandomPosition(random, FigureSquare), restrictionHogMode);
                case PositionHogMode.PositionTriangle:
                    return TransformPosition(GetFigureRandomPosition(random, FigureTriangle), restrictionHogMode);
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// An eight-segment outline in the unit square (a flat-cornered ring) used for round
        /// layouts; each entry is one segment given by its two end points.
        /// </summary>
        static List<Cortege2<Vector2, Vector2>> FigureRound = new List<Cortege2<Vector2, Vector2>>()
        {
            new Cortege2<Vector2, Vector2>(new Vector2(0.3f, 0), new Vector2(0.7f, 0)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.7f, 0), new Vector2(0.9f, 0.3f)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.7f, 1), new Vector2(0.9f, 0.7f)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.9f, 0.3f), new Vector2(0.9f, 0.7f)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.3f, 1), new Vector2(0.7f, 1)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.3f, 0), new Vector2(0.1f, 0.3f)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.3f, 1), new Vector2(0.1f, 0.7f)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.1f, 0.3f), new Vector2(0.1f, 0.7f)),
        };

        /// <summary>
        /// Four sides of a square inset by 0.1 from the unit square edges.
        /// </summary>
        static List<Cortege2<Vector2, Vector2>> FigureSquare = new List<Cortege2<Vector2, Vector2>>()
        {
            new Cortege2<Vector2, Vector2>(new Vector2(0.1f, 0.1f), new Vector2(0.9f, 0.1f)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.1f, 0.9f), new Vector2(0.9f, 0.9f)),

            new Cortege2<Vector2, Vector2>(new Vector2(0.1f, 0.1f), new Vector2(0.1f, 0.9f)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.9f, 0.1f), new Vector2(0.9f, 0.9f)),
        };

        /// <summary>
        /// The two diagonals of the unit square.
        /// </summary>
        static List<Cortege2<Vector2, Vector2>> FigureCross = new List<Cortege2<Vector2, Vector2>>()
        {
            new Cortege2<Vector2, Vector2>(new Vector2(0, 0), new Vector2(1, 1)),
            new Cortege2<Vector2, Vector2>(new Vector2(0, 1), new Vector2(1, 0)),
        };

        /// <summary>
        /// A base from (0.2, 0) to (0.8, 0) and two sides meeting at the apex (0.5, 1).
        /// </summary>
        static List<Cortege2<Vector2, Vector2>> FigureTriangle = new List<Cortege2<Vector2, Vector2>>()
        {
            new Cortege2<Vector2, Vector2>(new Vector2(0.2f, 0), new Vector2(0.8f, 0)),

            new Cortege2<Vector2, Vector2>(new Vector2(0.2f, 0), new Vector2(0.5f, 1)),
            new Cortege2<Vector2, Vector2>(new Vector2(0.8f, 0), new Vector2(0.5f, 1)),
        };

        /// <summary>
        /// Chooses a random segment, then a random point along it, then adds jitter in [-0.05,
        /// 0.05) on each axis, so points can lie slightly outside the unit square. Example: with
        /// the cross diagonal (0,0)-(1,1) and parameter 0.5, the result is (0.5, 0.5) plus jitter.
        /// </summary>
        static Vector2 GetFigureRandomPosition(System.Random random, List<Cortege2<Vector2, Vector2>> lineList)
        {
            var line = lineList.GetRandom(random);
            var parameter = (float)random.NextDouble();
            var disp = new Vector2(
                    (float)(random.NextDouble() * 0.1 - 0.05),
                    (float)(random.NextDouble() * 0.1 - 0.05));
            return new Vector2(
                parameter.Interpolate(line.First.x, line.Second.x) + disp.x,
                parameter.Interpolate(line.First.y, line.Second.y) + disp.y);
        }

        /// <summary>
        /// Each variant of a set gets its own region of the unit square. Triples alternate low and
        /// high rows, centred at y 0.3, 0.7, 0.3. Quads use half-width 0.125 so their x ranges tile
        /// 0 to 1 exactly in four strips ([0, 0.25], [0.25, 0.5], and so on).
        /// </summary>
        static Vector2 GetHeapPosition(System.Random random, ParamValueVariant setParam)
        {
            switch (setParam)
            {
                case ParamValueVariant.SinglePosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.5f, 0.5f), 0.15f, 0.3f);
                case ParamValueVariant.PairPosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.25f, 0.5f), 0.15f, 0.3f);
                case ParamValueVariant.PairPosition2:
                    return GetRandomHeapPosition(random, new Vector3(0.75f, 0.5f), 0.15f, 0.3f);
                case ParamValueVariant.TriplePosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.15f, 0.3f), 0.15f, 0.3f);
                case ParamValueVariant.TriplePosition2:
                    return GetRandomHeapPosition(random, new Vector3(0.5f, 0.7f), 0.15f, 0.3f);
                case ParamValueVariant.TriplePosition3:
                    return GetRandomHeapPosition(random, new Vector3(0.85f, 0.3f), 0.15f, 0.3f);
                case ParamValueVariant.QuadPosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.125f, 0.3f), 0.125f, 0.3f);
                case ParamValueVariant.QuadPosition2:
                    return GetRandomHeapPosition(random, new Vector3(0.375f, 0.7f), 0.125f, 0.3f);
                case ParamValueVariant.QuadPosition3:
                    return GetRandomHeapPosition(random, new Vector3(0.625f, 0.3f), 0.125f, 0.3f);
                case ParamValueVariant.QuadPosition4:
                    return GetRandomHeapPosition(random, new Vector3(0.875f, 0.7f), 0.125f, 0.3f);
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Samples x within center.x ± sizeX and y within center.y ± sizeY; the z of the Vector3
        /// center is ignored. Example: TriplePosition1 gives x in [0, 0.3] and y in [0, 0.6].
        /// </summary>
        static Vector2 GetRandomHeapPosition(System.Random random, Vector3 center, float sizeX, float sizeY)
        {
            var X = ((float)random.NextDouble()).Interpolate(center.x - sizeX, center.x + sizeX);
            var Y = ((float)random.NextDouble()).Interpolate(center.y - sizeY, center.y + sizeY);
                 return new Vector2(X, Y);
        }

        #endregion
        #region GetColor

        /// <summary>
        /// Gives each set position a fixed tint. The first position of a pair, triple or quad
        /// reuses 000,255,255, and the last reuses 255,255,000; a single item gets 255,255,255. All
        /// tints use 255 in the fourth component.
        /// </summary>
        public static Color GetHueColor(ParamValueVariant paramValueVariant)
        {
            switch (paramValueVariant)
            {
                case ParamValueVariant.SinglePosition1:
                    return RenderHelper.Color(255, 255, 255, 255);
                case ParamValueVariant.PairPosition1:
                    return RenderHelper.Color(000, 255, 255, 255);
                case ParamValueVariant.PairPosition2:
                    return RenderHelper.Color(255, 255, 000, 255);
                case ParamValueVariant.TriplePosition1:
                    return RenderHelper.Color(000, 255, 255, 255);
                case ParamValueVariant.TriplePosition2:
                    return RenderHelper.Color(255, 000, 255, 255);
                case ParamValueVariant.TriplePosition3:
                    return RenderHelper.Color(255, 255, 000, 255);
                case ParamValueVariant.QuadPosition1:
                    return RenderHelper.Color(000, 255, 255, 255);
                case ParamValueVariant.QuadPosition2:
                    return RenderHelper.Color(255, 000, 000, 255);
                case ParamValueVariant.QuadPosition3:
                    return RenderHelper.Color(000, 000, 255, 255);
                case ParamValueVariant.QuadPosition4:
                    return RenderHelper.Color(255, 255, 000, 255);
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Places splitDirection on y for a horizontal split and on x for a vertical one, with the
        /// other axis taking orthogonalDirection. Any other split mode, cross included, throws.
        /// </summary>
        static Vector2 GetCoord(SplitHogMode splitHogMode, float orthogonalDirection, float splitDirection)
        {
            switch (splitHogMode)
            {
                case SplitHogMode.SplitHorizontaly:
                    return new Vector2(orthogonalDirection, splitDirection);
                case SplitHogMode.SplitVertically:
                    return new Vector2(splitDirection, orthogonalDirection);
                default:
                    throw new ImpossibleCaseException();
            }

        }

        /// <summary>
        /// Draws each of the three channels independently in [0.5, 1] with full alpha, so the
        /// result is always a fairly light colour.
        /// </summary>
        public static Color GetRandomMonochromeColor(this System.Random random)
        {
            return new Color(((float)random.NextDouble()).Interpolate(0.5f, 1f), ((float)random.NextDouble()).Interpolate(0.5f, 1f), ((float)random.NextDouble()).Interpolate(0.5f, 1f), 1f);
        }

        #endregion

        #region Collections

        /// <summary>
        /// Mirrors each index i from Count.Traverse() to Count - 1 - i, so the first value yielded
        /// is the last element.
        /// </summary>
        public static IEnumerable<T> TraverseBack<T>(this List<T> list)
        {
            foreach (var i in list.Count.Traverse())
            {
                yield return list[list.Count - 1 - i];
            }
        }

        /// <summary>
        /// Pairs elements with counters starting at 0 and stops once the counter reaches n, so n
        /// &lt;= 0 yields nothing and a shorter sequence is returned whole.
        /// </summary>
        public static IEnumerable<T> GetFirst<T>(this IEnumerable<T> list, int n)
        {
            foreach (var pair in list.Zip(Helper.TraverseInteger(0)))
            {
                if (pair.Second >= n)
                    break;
                yield return pair.First;
            }
        }

        /// <summary>
        /// Yields the first occurrence of each value in source order and skips later equal ones.
        /// The set is created per enumeration, so enumerating the result again starts fresh.
        /// </summary>
        public static IEnumerable<T> GetUnique<T>(this IEnumerable<T> list)
        {
            var set = new HashSet<T>();
            foreach (var item in list)
            {
                if (!set.Contains(item))
                {
                    yield return item;
                    set.Add(item);
                }
            }
        }

        /// <summary>
        /// Like GetUnique, but equality is judged on the key from func, so the first item with each
        /// key wins; func is called once per item.
        /// </summary>
        public static IEnumerable<T1> GetUnique<T1, T2>(this IEnumerable<T1> list, Func<T1, T2> func)
        {
            var set = new HashSet<T2>();
            foreach (var item in list)
            {
                var value = func(item);
                if (!set.Contains(value))
                {
                    yield return item;
                    set.Add(value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Only HogNoRestriction widens the board to 1150; any other mode uses 800.
        /// </summary>
        public static float GetHogRight(RestrictionHogMode restrictionHogMode)
        {
            return restrictionHogMode == RestrictionHogMode.HogNoRestriction ? HogRightNoRestriction : HogRightRestriction;
        }
        
        /// <summary>
        /// Points each axis back toward the origin at 100 units. A coordinate of exactly 0 counts
        /// as non-negative and gets -100, so (-5, 0) gives (100, -100, 0).
        /// </summary>
        public static Vector3 GetBubbleSpeed(Vector3 position)
        {
            var signX = position.x < 0 ? 100: -100;
            var signY = position.y < 0 ? 100: -100;
            return new Vector3(signX, signY, 0);
        }
    }

    /// <summary>
    /// Immutable record of the parameter variants picked for one item, set once in the constructor.
    /// SetIndex is a plain integer kept alongside them.
    /// </summary>
    public class HogItemCombination
    {
        public readonly ParamValueVariant SetParamValueVariant;
        public readonly ParamValueVariant SplitParamValueVariant;
        public readonly ParamValueVariant ColorParamValueVariant;
        public readonly ParamValueVariant SizeParamValueVariant;
        public readonly ParamValueVariant MirrorParamValueVariant;
        public readonly int SetIndex;

        public HogItemCombination(
            ParamValueVariant setParamValueVariant,
            ParamValueVariant splitParamValueVariant,
            ParamValueVariant colorParamValueVariant,
            ParamValueVariant sizeParamValueVariant,
            ParamValueVariant mirrorParamValueVariant,
            int setIndex
            ) {
            SetParamValueVariant = setParamValueVariant;
            SplitParamValueVariant = splitParamValueVariant;
            ColorParamValueVariant = colorParamValueVariant;
            SizeParamValueVariant = sizeParamValueVariant;
            MirrorParamValueVariant = mirrorParamValueVariant;
            SetIndex = setIndex;
        }
    }
}
