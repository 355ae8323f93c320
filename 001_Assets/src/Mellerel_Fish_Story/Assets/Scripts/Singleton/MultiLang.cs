/*
 * Loads one language's string table from Resources and looks strings up by key or numeric id.
 * SetDescs supplies the language-to-path list, and SwitchLanguage must run after it to fill the
 * table. Until then, every lookup falls back to the key itself.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 다국어 문자열. 언어별 Resources json ({"id 또는 key": "문자열"}) 하나씩
/// </summary>
public class MultiLang
{
	[Serializable]
	public class Desc
	{
		public SystemLanguage Language;
		public string Path;		// Resources 경로 (예: MultiLang/ko)
	}

	private Desc[] m_descs = new Desc[0];
	private Dictionary<string, string> m_strings = new Dictionary<string, string>();

	public void SetDescs(Desc[] descs)
	{
		m_descs = descs ?? new Desc[0];
	}

	// 한국어, 그 외는 영어
	public void SwitchLanguage(SystemLanguage language)
	{
		if (language != SystemLanguage.Korean)
		{
			language = SystemLanguage.English;
		}
		m_strings = new Dictionary<string, string>();
		foreach (Desc desc in m_descs)
		{
			TextAsset textAsset = desc.Language == language ? Resources.Load(desc.Path) as TextAsset : null;
			if (textAsset != null)
			{
				// If several descs match the language, the last one that loads replaces the
				// earlier table instead of merging with it.
				m_strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(textAsset.text);
			}
		}
	}

	public string GetString(int id)
	{
		return GetString(id.ToString());
	}

	// 없는 key는 그대로 돌려준다
	public string GetString(string key)
	{
		string text;
		// A null key skips the lookup and comes back as null.
		if (key != null && m_strings.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	public string[] GetStrings(string[] keys)
	{
		string[] texts = new string[keys.Length];
		for (int i = 0; i < keys.Length; i++)
		{
			texts[i] = GetString(keys[i]);
		}
		return texts;
	}
}
