/*
 * Three-way comparison helpers: CompareInt maps two ints to Less, Equal or Greater, CompareList
 * chains several comparers in priority order, and extension methods turn any ICompare result into
 * boolean relations.
 */
using System;

namespace Utils {
	public static class CompareHelper {
		public static CompareResult CompareInt(int value1, int value2) {
			if (value1 < value2) return CompareResult.Less;
			if (value1 > value2) return CompareResult.Greater;
			return CompareResult.Equal;
		}

		/// <summary>
		/// Returns the first result that is not Equal, so later comparers only break ties left by
		/// earlier ones. With no comparers the result is Equal.
		/// </summary>
		public static CompareResult CompareList<T>(T value1, T value2,
		params Func<T, T, CompareResult>[] compareFuncList) {
			foreach (var compareFunc in compareFuncList) {
				var result = compareFunc(value1, value2);
				if (result != CompareResult.Equal) return result;
			}

			return CompareResult.Equal;
		}

		public static bool IsEqual<T1, T2>(this T1 value1, T2 value2)
		where T1 : ICompare<T2> =>
		value1.Compare(value2) == CompareResult.Equal;

		public static bool NotEqual<T1, T2>(this T1 value1, T2 value2)
		where T1 : ICompare<T2> =>
		value1.Compare(value2) != CompareResult.Equal;

		/// <summary>
		/// Compare may be called twice here, so a comparer that is costly or has side effects runs
		/// twice.
		/// </summary>
		public static bool LessOrEqual<T1, T2>(this T1 value1, T2 value2)
		where T1 : ICompare<T2> =>
		value1.Compare(value2) == CompareResult.Equal || value1.Compare(value2) == CompareResult.Less;

		public static bool GreaterOrEqual<T1, T2>(this T1 value1, T2 value2)
		where T1 : ICompare<T2> =>
		value1.Compare(value2) == CompareResult.Equal || value1.Compare(value2) == CompareResult.Greater;

		public static bool Greater<T1, T2>(this T1 value1, T2 value2)
		where T1 : ICompare<T2> =>
		value1.Compare(value2) == CompareResult.Greater;

		public static bool Less<T1, T2>(this T1 value1, T2 value2)
		where T1 : ICompare<T2> =>
		value1.Compare(value2) == CompareResult.Less;
	}
}
