/*
 * Wraps a float so that instances are ordered by their value through IComparable.
 */
using System;

namespace Utils {
	public class Float : IComparable<Float> {
		public readonly float Value;

		public Float(float value) => this.Value = value;

		public int CompareTo(Float other) => this.Value.CompareTo(other.Value);
	}
}
