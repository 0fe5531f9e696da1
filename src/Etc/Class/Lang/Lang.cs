/*
 * One static cache keyed by file name holds every section's table, so each Lang only picks its
 * table; getString never throws, returning the key itself when missing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Etc.Classes.Lang {

	/// <summary>
	/// 언어 테이블을 읽습니다. Resources의 file 안에 "[section]" 줄과 "key=value" 줄이 있습니다
	/// (값의 "\n"은 줄바꿈). 파일은 한 번만 읽습니다. 없는 언어의 section은 영어(_0)로 대신합니다.
	/// </summary>
	public class Lang {

		static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> files =
			new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

		readonly Dictionary<string, string> table;

		public Lang(string file, string section) {
			Dictionary<string, Dictionary<string, string>> sections;
			if (!files.TryGetValue(file, out sections)) {
				sections = Parse(Resources.Load<TextAsset>(file).text);
				files[file] = sections;
			}
			if (!sections.TryGetValue(section, out table)) {
				int cut = section.LastIndexOf('_');
				// Only the text after the last underscore is swapped: a missing "menu_3" falls
				// back to "menu_0"; no underscore, or no such section, gives an empty table.
				if (cut < 0 || !sections.TryGetValue(section.Substring(0, cut) + "_0", out table))
					table = new Dictionary<string, string>();
			}
		}

		static Dictionary<string, Dictionary<string, string>> Parse(string text) {
			var sections = new Dictionary<string, Dictionary<string, string>>();
			Dictionary<string, string> current = null;
			foreach (string raw in text.Split('\n')) {
				string line = raw.TrimEnd('\r');
				if (line.StartsWith("[") && line.EndsWith("]")) {
					current = new Dictionary<string, string>();
					sections[line.Substring(1, line.Length - 2)] = current;
				} else if (current != null && line.IndexOf('=') > 0) {
					int eq = line.IndexOf('=');
					current[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
				}
			}
			return sections;
		}

		/// <summary> key의 문자열, 없으면 key 자체 </summary>
		public string getString(string key) {
			string value;
			return table.TryGetValue(key, out value) ? value : key;
		}
	}
}
