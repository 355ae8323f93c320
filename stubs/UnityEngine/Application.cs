// Stand-in for Unity's Application (frame loop, scene loading, quit), Time, Input, KeyCode and SceneManagement
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<Action> s_nextFrame = new List<Action>();
		static string s_sceneToLoad;
		static string s_dataPath = Path.Combine(Path.GetTempPath(), "MellerelFishStory");

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool isQuitRequested { get; private set; }
		public static string persistentDataPath
		{
			get
			{
				// Unity gives a per-app storage folder. This stub uses a folder under the system
				// temp directory and creates it on every read.
				Directory.CreateDirectory(s_dataPath);
				return s_dataPath;
			}
			set { s_dataPath = value; }
		}

		/// <summary>
		/// Only logs the URL; Unity opens it with the system handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		#region 장면
		// host: 장면 이름과 그 루트 객체들을 만드는 함수
		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		// 다음 프레임 처음에 DontDestroyOnLoad 아닌 루트를 모두 파괴하고 장면을 만든다
		public static void LoadLevel(string name) { s_sceneToLoad = name; }

		static void LoadScene()
		{
			string name = s_sceneToLoad;
			s_sceneToLoad = null;
			Action build;
			if (!s_scenes.TryGetValue(name, out build))
			{
				Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (go.transform.parent == null && !go.m_keep)
					go.DestroyNow();
			build();
		}
		#endregion

		#region 프레임
		internal static void RunNextFrame(Action action) { s_nextFrame.Add(action); }

		// host: 한 프레임 (1/30 초 × timeScale)
		public static void RunFrame()
		{
			Time.Advance();
			Input.NextFrame();
			Action[] actions = s_nextFrame.ToArray();	// sent before this frame (UnitySendMessage comes a frame later)
			s_nextFrame.Clear();
			if (s_sceneToLoad != null)
				LoadScene();
			foreach (Action a in actions)
				a();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_started && b.m_awoken && b.m_enabled && !b.m_destroyed && b.gameObject.activeInHierarchy)
				{
					b.m_started = true;
					b.Call("Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_started && b.m_enabled && !b.m_destroyed && b.gameObject.activeInHierarchy)
					b.Call("Update");
			Coroutine.RunAll(false);
			Coroutine.RunAll(true);
			Object.FlushDestroy();
		}

		static Object[] Behaviours() { return Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)); }

		public static void Quit()
		{
			if (isQuitRequested)
				return;
			isQuitRequested = true;
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_awoken && b.gameObject.activeInHierarchy)
					b.Call("OnApplicationPause", true);
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_awoken && b.gameObject.activeInHierarchy)
					b.Call("OnApplicationQuit");
		}
		#endregion
	}

	public static class Time
	{
		const float Frame = 1f / 30f;
		internal static int frameCount;

		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Unity measures the real frame time. This stub fixes it at 1/30 s times timeScale: 0.0333
		/// at scale 1, 0.0167 at 0.5.
		/// </summary>
		public static float deltaTime { get { return Frame * timeScale; } }
		public static float time { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		static readonly List<KeyCode> s_pressed = new List<KeyCode>(), s_thisFrame = new List<KeyCode>();

		// host 가 정한다
		public static Vector3 mousePosition { get; set; }

		// host: 다음 프레임 한 번 눌렸다 떼어진다
		public static void PressKey(KeyCode key) { s_pressed.Add(key); }
		public static bool GetKeyUp(KeyCode key) { return s_thisFrame.Contains(key); }

		internal static void NextFrame()
		{
			s_thisFrame.Clear();
			s_thisFrame.AddRange(s_pressed);
			s_pressed.Clear();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
