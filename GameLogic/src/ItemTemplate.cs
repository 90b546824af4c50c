/*
 * Describes an item's texture and the crop of it to use. The grid constructor maps a cell to
 * texture coordinates; for example, row 1, column 2 of a 4 by 4 grid gives (0.5,0.25) to
 * (0.75,0.5). AtlasIndex stays -1 until assigned.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class ItemTemplate
	{
		public readonly string TextureName;

		public readonly Vector2 Corner1;

		public readonly Vector2 Corner2;

		public int AtlasIndex = -1;

		public ItemTemplate(string textureName, Vector2 corner1, Vector2 corner2)
		{
			TextureName = textureName;
			Corner1 = corner1;
			Corner2 = corner2;
		}

		public ItemTemplate(string textureName)
			: this(textureName, Vector2.zero, new Vector2(1f, 1f))
		{
		}

		public ItemTemplate(string textureName, int row, int column, int rowCount, int columnCount)
			: this(textureName, new Vector2(GetCoord(column, columnCount), GetCoord(row, rowCount)), new Vector2(GetCoord(column + 1, columnCount), GetCoord(row + 1, rowCount)))
		{
		}

		private static float GetCoord(int value, int max)
		{
			return (float)value / max;
		}
	}
}
