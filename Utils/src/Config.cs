/*
 * Parses key=value lines into a multimap, keeping every value of a repeated key in file order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utils {
	public class Config {
		public readonly Dictionary<string, List<string>> Dictionary = new Dictionary<string, List<string>>();
		public Config() {}

		public Config(string fileText) {
			var rows = fileText.Split('\n');
			foreach (var row in rows) {
				var split = row.Split('=');
				// Lines with no '=' or with more than one are skipped. Nothing is trimmed except a
				// trailing '\r' left by CRLF line endings.
				if(split.Length != 2) continue;
				if (split[1].Length > 0 && split[1].Last() == '\r') split[1] = split[1].Substring(0, split[1].Length - 1);
				if(!Dictionary.ContainsKey(split[0])) Dictionary.Add(split[0], new List<string>());
				Dictionary[split[0]].Add(split[1]);
			}
		}
	}
}
