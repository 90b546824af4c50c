/*
 * Extension helpers turn the hog mode enums into list operators. TraverseSplitColorSize then nests
 * those operators to list every HogItemCombination for a set variant. A Single mode gives a
 * constant SinglePosition1 operator. A PickSame mode gives a combinatoric operator over all values
 * of a repeat variant. Any other mode gives a zip operator that maps each set position to the
 * matching ParamValueVariant. GetParamValueVariant and TraverseParamValue are the shared mapping
 * between the enums ParamVariant, ParamValue and ParamValueVariant. Both throw
 * ImpossibleCaseException for a combination outside their tables.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DataBaseLib;
using UnityEngine;
using Object = System.Object;
using Utils;

namespace GameLogic
{
    public static class StartSettingsHelper
    {
        /// <summary>
        /// These predicates each compare against one enum member. The GetListOperator overloads use
        /// them to pick an operator.
        /// </summary>
        public static bool IsPickSame(this SizeHogMode sizeHogMode)
        {
            return (sizeHogMode == SizeHogMode.PickSame);
        }

        public static bool IsPickSame(this ColorHogMode colorHogMode)
        {
            return (colorHogMode == ColorHogMode.PickSame);
        }

        public static bool IsPickSame(this MirrorHogMode mirrorHogMode)
        {
            return (mirrorHogMode == MirrorHogMode.PickSame);
        }

        public static bool IsSingle(this SplitHogMode splitHogMode)
        {
            return (splitHogMode == SplitHogMode.Single);
        }

        public static bool IsSingle(this SizeHogMode sizeHogMode)
        {
            return (sizeHogMode == SizeHogMode.Single);
        }

        public static bool IsSingle(this ColorHogMode colorHogMode)
        {
            return (colorHogMode == ColorHogMode.Single);
        }

        public static bool IsSingle(this MirrorHogMode mirrorHogMode)
        {
            return (mirrorHogMode == MirrorHogMode.Single);
        }

        /// <summary>
        /// Mirror has no repeat variant of its own. PickSame always uses ParamVariant.Pair, giving
        /// PairPosition1 and PairPosition2.
        /// </summary>
        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this MirrorHogMode mirrorHogMode, ParamVariant setVariant)
        {
            if (mirrorHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            if (mirrorHogMode.IsPickSame())
            {
                // The list is taken once here, so every position gets the same two mirror values.
                return new CombinatoricListOperation<ParamValue, ParamValueVariant>(ParamVariant.Pair.TraverseValues().ToList());
            }

            return new ZipListOperation<ParamValue, ParamValueVariant>(x => setVariant.GetParamValueVariant(x));
        }

        /// <summary>
        /// The size and color overloads follow the same three-way rule. They differ only in the
        /// enum they test.
        /// </summary>
        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this SizeHogMode sizeHogMode, Maybe<ParamVariant> sameRepeatVariant, ParamVariant setVariant)
        {
            if (sizeHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            if (sizeHogMode.IsPickSame())
            {
                // This reads sameRepeatVariant.Value, so PickSame relies on the caller supplying a
                // present repeat variant. For example, a Triple gives TriplePosition1 to
                // TriplePosition3 for every position.
                return new CombinatoricListOperation<ParamValue, ParamValueVariant>(sameRepeatVariant.Value.TraverseValues().ToList());
            }

            return new ZipListOperation<ParamValue, ParamValueVariant>(x => setVariant.GetParamValueVariant(x));
        }

        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this ColorHogMode colorHogMode, Maybe<ParamVariant> sameRepeatVariant, ParamVariant setVariant)
        {
            if (colorHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            if (colorHogMode.IsPickSame())
            {
                return new CombinatoricListOperation<ParamValue, ParamValueVariant>(sameRepeatVariant.Value.TraverseValues().ToList());
            }

            return new ZipListOperation<ParamValue, ParamValueVariant>(x => setVariant.GetParamValueVariant(x));
        }

        /// <summary>
        /// Split has no PickSame case. Any non-Single split is zipped against the set variant.
        /// </summary>
        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this SplitHogMode splitHogMode, ParamVariant setVariant)
        {
            if (splitHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            return new ZipListOperation<ParamValue, ParamValueVariant>(x => setVariant.GetParamValueVariant(x));
        }

        /// <summary>
        /// This always zips, so each set position yields exactly one set value.
        /// </summary>
        public static IListOperation<ParamValue, ParamValueVariant> GetSetListOperator(ParamVariant setVariant)
        {
            return new ZipListOperation<ParamValue, ParamValueVariant>(x => setVariant.GetParamValueVariant(x));
        }

        /// <summary>
        /// This is an iterator, so even the operator setup runs only on the first enumeration. A
        /// missing repeat value surfaces then, not at the call. Example: take setVariant Pair,
        /// non-Single split and mirror, color PickSame with a Triple repeat, and Single size.
        /// Position1 gives set PairPosition1, split PairPosition1, colors TriplePosition1 to
        /// TriplePosition3, size SinglePosition1 and mirror PairPosition1. That is three
        /// combinations with setIndex 0, 1 and 2. Position2 gives three more, again numbered 0 to
        /// 2.
        /// </summary>
        public static IEnumerable<HogItemCombination> TraverseSplitColorSize(ParamVariant setVariant, SplitHogMode splitHogMode, ColorHogMode colorHogMode, Maybe<ParamVariant> sameColorRepeatVariant, SizeHogMode sizeHogMode, Maybe<ParamVariant> sameSizeRepeatVariant, MirrorHogMode mirrorHogMode)
        {
            var splitListOperator = splitHogMode.GetListOperator(setVariant);
            var setListOperator = GetSetListOperator(setVariant);
            var colorListOperator = colorHogMode.GetListOperator(sameColorRepeatVariant, setVariant);
            var sizeListOperator = sizeHogMode.GetListOperator(sameSizeRepeatVariant, setVariant);
            var mirrorListOperator = mirrorHogMode.GetListOperator(setVariant);

            // Only positions of the set variant are fed in, so the zip operators never ask
            // GetParamValueVariant for a position outside setVariant.
            foreach (var paramValue in setVariant.TraverseParamValue())
            {
                // The counter starts over for each position, so setIndex numbers combinations
                // within one position, not across the whole result.
                var setIndex = 0;

                // The set operator yields a single value, so this level runs once per position.
                // The inner loops multiply by the count of each operator.
                foreach (var setParam in setListOperator.Traverse(paramValue))
                {
                    foreach (var split in splitListOperator.Traverse(paramValue))
                    {
                        foreach (var color in colorListOperator.Traverse(paramValue))
                        {
                            foreach (var size in sizeListOperator.Traverse(paramValue))
                            {
                                foreach (var mirror in mirrorListOperator.Traverse(paramValue))
                                {
                                    // The increment happens only after each yield, so indexes run
                                    // 0, 1, 2 without gaps.
                                    yield return new HogItemCombination(setParam, split, color, size, mirror, setIndex);
                                    setIndex++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This maps a variant and a position to their combined enum, for example Quad with
        /// Position3 gives QuadPosition3. A position beyond the variant's size, such as Pair with
        /// Position3, breaks out of the inner switch and reaches the throw below.
        /// </summary>
        public static ParamValueVariant GetParamValueVariant(this ParamVariant paramVariant, ParamValue paramValue)
        {
            switch (paramVariant)
            {
                case ParamVariant.Single:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.SinglePosition1;
                    }
                    break;
                case ParamVariant.Pair:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.PairPosition1;
                        case ParamValue.Position2:
                            return ParamValueVariant.PairPosition2;
                    }
                    break;
                case ParamVariant.Triple:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.TriplePosition1;
                        case ParamValue.Position2:
                            return ParamValueVariant.TriplePosition2;
                        case ParamValue.Position3:
                            return ParamValueVariant.TriplePosition3;
                    }
                    break;
                case ParamVariant.Quad:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.QuadPosition1;
                        case ParamValue.Position2:
                            return ParamValueVariant.QuadPosition2;
                        case ParamValue.Position3:
                            return ParamValueVariant.QuadPosition3;
                        case ParamValue.Position4:
                            return ParamValueVariant.QuadPosition4;
                    }
                    break;
            }
            // Reached by an out-of-range position or by a variant not handled above.
            throw new ImpossibleCaseException();
        }

        /// <summary>
        /// Results come in position order, for example Triple gives TriplePosition1,
        /// TriplePosition2, TriplePosition3.
        /// </summary>
        public static IEnumerable<ParamValueVariant> TraverseValues(this ParamVariant paramVariant)
        {
            return paramVariant.TraverseParamValue().Select(paramValue => paramVariant.GetParamValueVariant(paramValue));
        }

        /// <summary>
        /// This returns the first one to four positions for Single, Pair, Triple or Quad. It is the
        /// source of positions for both TraverseValues and TraverseSplitColorSize.
        /// </summary>
        public static IEnumerable<ParamValue> TraverseParamValue(this ParamVariant paramVariant)
        {
            switch (paramVariant)
            {
                case ParamVariant.Single:
                    return new[] { ParamValue.Position1 };
                case ParamVariant.Pair:
                    return new[] { ParamValue.Position1, ParamValue.Position2 };
                case ParamVariant.Triple:
                    return new[] { ParamValue.Position1, ParamValue.Position2, ParamValue.Position3 };
                case ParamVariant.Quad:
                    return new[] { ParamValue.Position1, ParamValue.Position2, ParamValue.Position3, ParamValue.Position4 };
            }
            throw new ImpossibleCaseException();
        }
    }
}
