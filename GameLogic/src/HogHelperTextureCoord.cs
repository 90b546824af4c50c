/*
 * Maps an item's position variant to the two texture-coordinate corners of the part of the texture
 * it shows. Each coordinate method reads the variant, mostly through GetPosition, which turns it
 * into a 1-based place and the size of its set. It then builds corner1 and corner2 for one split
 * style: the whole texture with mirroring, stripes, or quarters.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public static partial class HogHelper
    {
        /// <summary>
        /// The whole texture, mirrored by the position number: 1 plain, 2 in x, 3 in y, 4 in both.
        /// </summary>
        static void GetMaterialTextureCoordSingle(ParamValueVariant paramValueVariant, out Vector2 corner1, out Vector2 corner2)
        {
            // Only the number is used here. For example, PairPosition2 and QuadPosition2 both give
            // 2, which mirrors in x.
            GetPosition(paramValueVariant, out var number, out _);
            var mirrorX = number == 2 || number == 4;
            var mirrorY = number == 3 || number == 4;
            // Mirroring swaps the two corners on that axis rather than shrinking the range, so
            // number 3 gives corner1 (0, 1) and corner2 (1, 0).
            corner1 = new Vector2(mirrorX ? 1f : 0f, mirrorY ? 1f : 0f);
            corner2 = new Vector2(mirrorX ? 0f : 1f, mirrorY ? 0f : 1f);
        }

        /// <summary>
        /// Slot k of a set of n gets the k-th of n stripes along the split axis.
        /// </summary>
        static void GetMaterialTextureCoordSplit(ParamValueVariant paramValueVariant, SplitHogMode splitHogMode, out Vector2 corner1, out Vector2 corner2)
        {
            GetPosition(paramValueVariant, out var number, out var count);
            // The float literal and the cast keep the division from being integer division.
            // TriplePosition2 gives number 2 and count 3, so the stripe runs from 1/3 to 2/3,
            // while 0f and 1f span the other axis fully.
            corner1 = GetCoord(splitHogMode, 0f, (number - 1f) / count);
            corner2 = GetCoord(splitHogMode, 1f, (float)number / count);
        }

        /// <summary>
        /// The quarters bottom left, bottom right, top left and top right; a single item keeps the
        /// whole texture.
        /// </summary>
        static void GetMaterialTextureCoordSplitCross(ParamValueVariant paramValueVariant, out Vector2 corner1, out Vector2 corner2)
        {
            switch (paramValueVariant)
            {
                case ParamValueVariant.SinglePosition1:
                    corner1 = new Vector2(0f, 0f);
                    corner2 = new Vector2(1f, 1f);
                    break;
                case ParamValueVariant.QuadPosition1:
                case ParamValueVariant.QuadPosition2:
                case ParamValueVariant.QuadPosition3:
                case ParamValueVariant.QuadPosition4:
                    var quarter = paramValueVariant - ParamValueVariant.QuadPosition1;
                    // x comes from quarter % 2 and y from the integer quarter / 2. QuadPosition3
                    // gives quarter 2, so the corners are (0, 0.5) and (0.5, 1).
                    corner1 = new Vector2(0.5f * (quarter % 2), 0.5f * (quarter / 2));
                    corner2 = corner1 + new Vector2(0.5f, 0.5f);
                    break;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Returns the 1-based place of the variant within its set and the set size. Subtracting
        /// the first variant of the kind and adding one relies on each kind's variants being
        /// consecutive in the enum.
        /// </summary>
        static void GetPosition(ParamValueVariant paramValueVariant, out int number, out int count)
        {
            switch (paramValueVariant)
            {
                case ParamValueVariant.SinglePosition1:
                    number = 1;
                    count = 1;
                    break;
                case ParamValueVariant.PairPosition1:
                case ParamValueVariant.PairPosition2:
                    number = paramValueVariant - ParamValueVariant.PairPosition1 + 1;
                    count = 2;
                    break;
                case ParamValueVariant.TriplePosition1:
                case ParamValueVariant.TriplePosition2:
                case ParamValueVariant.TriplePosition3:
                    number = paramValueVariant - ParamValueVariant.TriplePosition1 + 1;
                    count = 3;
                    break;
                case ParamValueVariant.QuadPosition1:
                case ParamValueVariant.QuadPosition2:
                case ParamValueVariant.QuadPosition3:
                case ParamValueVariant.QuadPosition4:
                    number = paramValueVariant - ParamValueVariant.QuadPosition1 + 1;
                    count = 4;
                    break;
                default:
                    throw new ImpossibleCaseException();
            }
        }
    }
}
