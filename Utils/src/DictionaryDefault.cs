/*
 * A dictionary that creates missing values on first read. Get returns the stored value, or builds
 * one from the key with the supplied constructor, stores it and returns it, so later calls get
 * that same value. Set overwrites, and Remove ignores missing keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Utils {
	public class DictionaryDefault<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> {
		private readonly Func<TKey, TValue> DefaultValueConstructor;
		readonly Dictionary<TKey, TValue> Dictionary = new Dictionary<TKey, TValue>();
		public IEnumerable<TKey> Keys => Dictionary.Keys;
		public IEnumerable<TValue> Values => Dictionary.Values;
		public DictionaryDefault(Func<TKey, TValue> defaultValueConstructor) =>
			DefaultValueConstructor = defaultValueConstructor;

		/// <summary>
		/// TChild only constrains the key type at compile time; the lookup is identical to
		/// Get(key).
		/// </summary>
		public TValue Get<TChild>(TKey key)
		where TChild : TKey =>
		Get(key);
		public TValue Get(TKey key) {
			TValue result = default(TValue);
			if (Dictionary.TryGetValue(key, out result)) {
				return result;
			}

			// The constructor runs once per key, and runs again only after that key is removed or
			// the dictionary is cleared.
			result = DefaultValueConstructor(key);
			Dictionary.Add(key, result);
			return result;
		}

		public void Set(TKey key, TValue value) {
			Dictionary[key]=value;
		}

		public void Clear() {
			Dictionary.Clear();
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() =>
		Dictionary.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public bool ContainsKey(TKey key) => Dictionary.ContainsKey(key);
		public void Remove(TKey key) {
			if(Dictionary.ContainsKey(key))Dictionary.Remove(key);
		}
	}
}
