// Stands in for the Facebook SDK's MiniJSON: parses JSON text into dictionaries, lists, strings, numbers, bools and null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Gives null for null or malformed text.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				int i = 0;
				object value = Parse(json, ref i);
				SkipSpace(json, ref i);
				return i == json.Length ? value : null;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) { return null; }
		}

		private static object Parse(string s, ref int i)
		{
			SkipSpace(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				var dict = new Dictionary<string, object>();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == '}') { i++; return dict; }
				while (true)
				{
					SkipSpace(s, ref i);
					if (s[i] != '"') throw new FormatException();
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					dict[key] = Parse(s, ref i);
					SkipSpace(s, ref i);
					if (s[i] == '}') { i++; return dict; }
					Expect(s, ref i, ',');
				}
			}
			if (c == '[')
			{
				var list = new List<object>();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == ']') { i++; return list; }
				while (true)
				{
					list.Add(Parse(s, ref i));
					SkipSpace(s, ref i);
					if (s[i] == ']') { i++; return list; }
					Expect(s, ref i, ',');
				}
			}
			if (c == '"') return ParseString(s, ref i);
			if (Word(s, ref i, "true")) return true;
			if (Word(s, ref i, "false")) return false;
			if (Word(s, ref i, "null")) return null;
			int start = i;
			while (i < s.Length && "+-.0123456789eE".IndexOf(s[i]) >= 0) i++;
			string number = s.Substring(start, i - start);
			long l;
			if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
			return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static string ParseString(string s, ref int i)
		{
			var sb = new StringBuilder();
			i++;
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture)); i += 4; break;
					default: sb.Append(c); break;
				}
			}
			i++;
			return sb.ToString();
		}

		private static bool Word(string s, ref int i, string word)
		{
			if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
			i += word.Length;
			return true;
		}

		private static void Expect(string s, ref int i, char c)
		{
			if (s[i] != c) throw new FormatException();
			i++;
		}

		private static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}
	}
}
