/*
 * Wraps an int so that instances are ordered by their value through IComparable.
 */
using System;

namespace Utils {
	public class Int : IComparable<Int> {
		public readonly int Value;

		public Int(int value) => this.Value = value;

		public int CompareTo(Int other) => this.Value.CompareTo(other.Value);
	}
}
