// Stand-in for Unity's Resources: reads the Resources folder copied beside the binaries
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load<Object>(path); }

		// 씬에 있는 그 타입의 컴포넌트 전부 (비활성 포함; host 가 쓴다)
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			// Only components on GameObjects are searched, so GameObject or asset types such as
			// Sprite find nothing, while Unity also returns loaded assets and GameObjects.
			var found = new List<Object>();
			foreach (GameObject go in GameObject.s_all)
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			return found.ToArray();
		}

		public static T Load<T>(string path) where T : Object
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			string name = Path.GetFileName(full);
			foreach (string file in Directory.GetFiles(dir, name + ".*"))
			{
				T asset = Path.GetFileNameWithoutExtension(file) == name ? LoadFile(file) as T : null;
				if (asset != null)
					return asset;
			}
			return null;
		}

		// 폴더면 그 안의 모든 에셋 (이름 순), 파일이면 그 하나
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string full = Path.Combine(Root, path);
			List<T> assets = new List<T>();
			if (Directory.Exists(full))
			{
				string[] files = Directory.GetFiles(full, "*", SearchOption.AllDirectories);
				Array.Sort(files, (a, b) => string.CompareOrdinal(Path.GetFileName(a), Path.GetFileName(b)));
				foreach (string file in files)
				{
					T asset = LoadFile(file) as T;
					if (asset != null)
						assets.Add(asset);
				}
			}
			else
			{
				T asset = Load<T>(path);
				if (asset != null)
					assets.Add(asset);
			}
			return assets.ToArray();
		}

		static Object LoadFile(string file)
		{
			Object asset;
			if (s_loaded.TryGetValue(file, out asset))
				return asset;
			// A .png loads as a Sprite, so Load<Texture2D> gives null, unlike Unity. Other
			// extensions give null too.
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".json": case ".txt": case ".bytes":
					asset = new TextAsset(File.ReadAllBytes(file));
					break;
				case ".png":
					Texture2D tex = ReadPngSize(file);
					asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
					break;
				default:
					return null;
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			s_loaded[file] = asset;
			return asset;
		}

		// 픽셀은 읽지 않고 PNG 헤더(IHDR)의 크기만 쓴다
		static Texture2D ReadPngSize(string file)
		{
			byte[] head = new byte[24];
			int n;
			using (FileStream fs = File.OpenRead(file))
				n = fs.Read(head, 0, head.Length);
			if (n < head.Length || head[1] != 'P' || head[2] != 'N' || head[3] != 'G')
				return new Texture2D();
			return new Texture2D(BigEndian(head, 16), BigEndian(head, 20));
		}

		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }
	}
}
