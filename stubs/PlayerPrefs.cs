// Stand-in for Unity's PlayerPrefs (UnityEngine): the keys live in one plain key=value text file,
// PlayerPrefs.txt in the folder the program runs in, read at the first access and written by Save.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> Keys;

		static Dictionary<string, string> Read()
		{
			if (Keys == null)
			{
				Keys = new Dictionary<string, string>();
				if (File.Exists(FileName))
				{
					foreach (string line in File.ReadAllLines(FileName).Where(l => l.Contains('=')))
					{
						Keys[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
					}
				}
			}
			return Keys;
		}

		public static bool HasKey(string key)
		{
			return Read().ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			Read()[key] = value.ToString();
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		public static void SetString(string key, string value)
		{
			Read()[key] = value;
		}

		public static string GetString(string key)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void Save()
		{
			File.WriteAllLines(FileName, Read().Select(pair => pair.Key + "=" + pair.Value));
		}
	}
}
