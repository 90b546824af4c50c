/*
 * String helpers for paths: strip an extension, keep the text after the last '/', keep the text up
 * to the last '/', or split at the first or last separator. The split methods return false and set
 * both outputs to null when no separator exists; GetPath and GetFileName throw in that case.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utils {
	public static class FilePathHelper {
		/// <summary>
		/// Cuts at the last '.', even one inside a directory name, so "dir.v/file" becomes "dir".
		/// </summary>
		public static string RemoveExtension(this string file) {
			for (int i = file.Length - 1; i >= 0; i--) if (file[i] == '.') return file.Substring(0, i);
			return file;
		}

		/// <summary>
		/// Only '/' counts as a separator here, so "a/b.txt" gives "b.txt" but a backslash path is
		/// returned whole.
		/// </summary>
		public static string RemovePath(this string s) {
			foreach (int i in Enumerable.Range(0, s.Length)) if (s[s.Length - 1 - i] == '/') return s.Substring(s.Length - i);
			return s;
		}

		public static string GetPath(this string s) {
			string left = "";
			string right = "";

			// For example, "a/b/c" gives "a/b/".
			if (!SplitRight(s, '/', out left, out right)) throw new System.Exception("Unable to GetPath(). (Empty path)");
			return left + "/";
		}

		public static bool SplitLeft(this string text, char splitter, out string left, out string right) {
			foreach (int i in Enumerable.Range(0, text.Length)) if (text[i] == splitter) {
				left = text.Substring(0, i);
				right = text.Substring(i + 1);
				return true;
			}
			left = null;
			right = null;
			return false;
		}

		public static bool SplitRight(this string text, char splitter, out string left, out string right) {
			foreach (int i in Enumerable.Range(0, text.Length)) {
				int index = text.Length - 1 - i;
				if (text[index] == splitter) {
					left = text.Substring(0, index);
					right = text.Substring(index + 1);
					return true;
				}
			}
			left = null;
			right = null;
			return false;
		}

		public static bool SplitRight(this string text, HashSet<char> splitter, out string left, out string right) {
			foreach (int i in Enumerable.Range(0, text.Length)) {
				int index = text.Length - 1 - i;
				if (splitter.Contains(text[index])) {
					left = text.Substring(0, index);
					right = text.Substring(index + 1);
					return true;
				}
			}
			left = null;
			right = null;
			return false;
		}

		public static string GetFileName(this string s) {
			string left = "";
			string right = "";

			// Both '/' and '\' count as separators here, so "a\b.txt" gives "b.txt".
			if (!SplitRight(s, new HashSet<char>{'/','\\'}, out left, out right)) throw new System.Exception("Unable to GetPath(). (Empty path)");
			return right;
		}
	}
}
