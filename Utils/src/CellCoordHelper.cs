/*
 * Hexagonal-grid math over any coordinate type that can report and create column/row pairs:
 * neighbours in six numbered directions, reflection through the origin, ring-by-ring traversal
 * around a cell, and hex distance. Direction d and direction d+3 are opposite, for example 1 is
 * (+1,+1) and 4 is (-1,-1).
 */
using System;
using System.Collections.Generic;

namespace Utils {


	public static class CellCoordHelper {
		public static T GetDirection<T>(this T cellCoord, int direction) where T : ICellCoord<T> {
			switch (direction) {
			case 0: return cellCoord.Create(cellCoord.GetColumn(), cellCoord.GetRow() + 1);
			case 1: return cellCoord.Create(cellCoord.GetColumn() + 1, cellCoord.GetRow() + 1);
			case 2: return cellCoord.Create(cellCoord.GetColumn() + 1, cellCoord.GetRow() + 0);
			case 3: return cellCoord.Create(cellCoord.GetColumn() + 0, cellCoord.GetRow() - 1);
			case 4: return cellCoord.Create(cellCoord.GetColumn() - 1, cellCoord.GetRow() - 1);
			case 5: return cellCoord.Create(cellCoord.GetColumn() - 1, cellCoord.GetRow() + 0);
			default: throw new InvalidOperationException();
			}
		}

		public static T GetOpposite<T>(this T cellCoord) where T : ICellCoord<T> =>
		cellCoord.Create(-cellCoord.GetColumn(), -cellCoord.GetRow());

		/// <summary>
		/// Yields the centre first. For each ring i, it starts i steps out in direction 4 and walks
		/// i steps in each of directions 0 to 5, giving 6*i cells per ring, so radius 2 yields
		/// 1+6+12 = 19 cells.
		/// </summary>
		public static IEnumerable<T> TraverseOrbit<T>(this T cellCoord, int radius) where T : ICellCoord<T> {
			yield return cellCoord;
			for (int i = 1; i <= radius; i++) {
				var pos = cellCoord;
				for (int step = 0; step < i; step++) pos = pos.GetDirection(4);
				for (int j = 0; j < 6; j++) {
					for (int k = 0; k < i; k++) {
						yield return pos;
						pos = pos.GetDirection(j);
					}
				}
			}
		}

		public static int GetDistance<T>(this T coord1, T coord2) where T : ICellCoord<T> {
			int z1 = coord1.GetRow();
			int x1 = coord1.GetColumn();
			int z2 = coord2.GetRow();
			int x2 = coord2.GetColumn();
			var z = z2 - z1;
			var x = x2 - x1;
			// Flips the sign so that the row difference is never negative. Same-sign differences
			// then cost max(x, z) steps, because diagonal (+1,+1) steps cover both axes at once;
			// opposite signs cost z - x. For example, a difference of column 2 and row -1 flips to
			// x = -2, z = 1, giving 3.
			if (z < 0) {
				z *= -1;
				x *= -1;
			}

			if (x >= 0) return (x < z) ? z : x;
			return z - x;
		}
	}
}
