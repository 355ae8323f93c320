// Stand-in for Unity's PlayerPrefs: one JSON file under Application.persistentDataPath, written on every change
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// 호스트가 경로를 바꿀 수 있으므로 매번 다시 읽는다
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Read()
		{
			string path = FilePath;
			Dictionary<string, string> prefs = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : null;
			return prefs ?? new Dictionary<string, string>();
		}

		static void Write(Dictionary<string, string> prefs)
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs));
		}

		public static string GetString(string key)
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Write(prefs);
		}

		public static void DeleteKey(string key)
		{
			Dictionary<string, string> prefs = Read();
			if (prefs.Remove(key))
				Write(prefs);
		}
	}
}
