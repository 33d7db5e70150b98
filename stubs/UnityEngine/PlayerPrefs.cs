// Stand-in for the Unity engine written for this game (plain, no rendering): PlayerPrefs kept in persistentDataPath/playerprefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>File format: one "key TAB type(i|f|s) TAB value" a line, with \\ \t \n \r escaped.</summary>
	public sealed class PlayerPrefs
	{
		private static readonly Dictionary<string, KeyValuePair<char, string>> s_Values = new Dictionary<string, KeyValuePair<char, string>>();
		private static string s_LoadedFrom;
		private static DateTime s_Stamp;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		private static void Load()
		{
			string path = FilePath;
			DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
			if (s_LoadedFrom == path && s_Stamp == stamp) return;
			s_LoadedFrom = path;
			s_Stamp = stamp;
			s_Values.Clear();
			if (stamp == DateTime.MinValue) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[1].Length != 1) continue;
				s_Values[Unescape(parts[0])] = new KeyValuePair<char, string>(parts[1][0], Unescape(parts[2]));
			}
		}

		private static void Write()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in s_Values)
				sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.Key).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
			s_LoadedFrom = path;
			s_Stamp = File.GetLastWriteTimeUtc(path);
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}
		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Every Set, DeleteKey and Save rewrites the whole file at once, and Load re-reads it
		/// whenever its write time changes, whereas Unity keeps changes in memory until Save or
		/// application quit.
		/// </summary>
		private static void Set(string key, char type, string value) { Load(); s_Values[key] = new KeyValuePair<char, string>(type, value); Write(); }
		private static bool TryGet(string key, char type, out string value)
		{
			Load();
			value = null;
			if (key == null || !s_Values.TryGetValue(key, out KeyValuePair<char, string> v) || v.Key != type) return false;
			value = v.Value;
			return true;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

		public static int GetInt(string key, int defaultValue)
		{
			return TryGet(key, 'i', out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue)
		{
			return TryGet(key, 'f', out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
		}
		public static string GetString(string key, string defaultValue) { return TryGet(key, 's', out string s) ? s : defaultValue; }

		public static bool HasKey(string key) { Load(); return key != null && s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Load(); if (key != null && s_Values.Remove(key)) Write(); }
		public static void Save() { Load(); Write(); }
	}
}
