/*
 * Loads JSON from Resources text assets with Newtonsoft.Json. DeserializeArrayToMap fills a
 * dictionary keyed by each record's id, and RefTable wraps one such id-keyed table loaded in its
 * constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace SYVIRIO
{
	public class RefBaseData
	{
		public int id;
	}

	public class RefTable<TRecrod> where TRecrod : RefBaseData
	{
		private Dictionary<int, TRecrod> m_records = new Dictionary<int, TRecrod> ();
		public RefTable(string filePath)
		{
			RefTableMgr.DeserializeArrayToMap (m_records, filePath);
		}

		public Dictionary<int, TRecrod> Records
		{
			get { return m_records; }
		}

		public TRecrod Get(int id)
		{
			TRecrod data;
			// An unknown id leaves data at default, so the call returns null.
			m_records.TryGetValue (id, out data);

			return data;

		}
	}

	public class RefTest : RefBaseData
	{
		public string name;
		public Dictionary<int, string> dictionary;
	}

	public class RefTableMgr
	{
		#region deserialize
		public static void DeserializeArrayToMap<T>(Dictionary<int, T> records, string fileName) where T : RefBaseData
		{
			// fileName is a Resources path; the as cast yields null when the asset is missing or
			// not a TextAsset.
			TextAsset textAsset = Resources.Load (fileName) as TextAsset;

			var arr = JsonConvert.DeserializeObject<T[]> (textAsset.text);
			foreach (var item in arr) {
				// Indexer assignment means a duplicate id replaces the earlier record without
				// throwing.
				records [item.id] = item;
			}
		}

		public static void Deserialize<T>(ref T records, string fileName) {
			TextAsset textAsset = Resources.Load (fileName) as TextAsset;

			records = JsonConvert.DeserializeObject<T> (textAsset.text);
		}
		#endregion
	}


}
