// The host's part (what Unity does for the game): registers the stand-in servers and plug-in, loads the
// "start" scene, runs frames and feeds the commands typed on standard input, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length > 1)	// the device's language, e.g. Korean
				Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[1]);
			Start(args.Length > 0 ? args[0] : null);
			string line;
			while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
			{
				try { Run(line); }
				catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
			}
			Application.Quit();
			Application.RunFrame();
		}

		// persistentDataPath: where PlayerPrefs live (null: the engine's default folder)
		public static void Start(string persistentDataPath)
		{
			if (persistentDataPath != null)
				Application.persistentDataPath = persistentDataPath;
			com.fenvovo.unityplugin.FenvoVoUnityPlugIn.Register();
			JCGS.JCGSServer.Register();
			Scenes.Register();
			Application.LoadLevel("start");
			Application.RunFrame();
		}

		public static void Run(string line)
		{
			string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return;
			switch (w[0])
			{
			case "click": Click(w[1], w.Length > 2 ? (int?)int.Parse(w[2]) : null); break;
			case "open": Open(w[1], true); break;
			case "close": Open(w[1], false); break;
			case "tap": Pointer(w, true); break;
			case "drag": Pointer(w, false); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "wait": Wait(float.Parse(w[1])); return;
			case "show": Console.WriteLine(Show(w[1])); return;
			default: Console.WriteLine("unknown command: " + w[0]); return;
			}
			Application.RunFrame();
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds && !Application.isQuitRequested; t += 1f / 30f)
				Application.RunFrame();
		}

		#region finding components
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		static Type TypeOf(string name)
		{
			Type type;
			if (!s_types.TryGetValue(name, out type))
				s_types[name] = type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name
					&& (typeof(Component).IsAssignableFrom(t) || t == typeof(GameMgr))) ?? throw new ArgumentException("no component type " + name);
			return type;
		}

		// the active one of that type, else any
		public static Component Find(string typeName, bool activeOnly = true)
		{
			Component[] all = Resources.FindObjectsOfTypeAll(TypeOf(typeName)).Cast<Component>().ToArray();
			Component c = all.FirstOrDefault(x => x.gameObject.activeInHierarchy) ?? (activeOnly ? null : all.FirstOrDefault());
			if (c == null)
				throw new ArgumentException("no " + (activeOnly ? "active " : "") + typeName);
			return c;
		}
		#endregion

		#region commands
		// a button's OnClick: the public method of that name on the active component of that type; the int goes as the
		// parameter's type (0/1 for a toggle's bool); a component parameter gets the active one of its type (the object
		// the scene's button passes, e.g. the plant tapped)
		static void Click(string target, int? arg)
		{
			string[] p = target.Split('.');
			Component c = Find(p[0]);
			MethodInfo m = c.GetType().GetMethods().Where(x => x.Name == p[1]).OrderBy(x => x.GetParameters().Length != (arg.HasValue ? 1 : 0)).First();
			ParameterInfo[] ps = m.GetParameters();
			m.Invoke(c, ps.Length == 0 ? null : new[] { arg.HasValue ? Convert.ChangeType(arg.Value, ps[0].ParameterType) : Find(ps[0].ParameterType.Name) });
		}

		// a menu button: a tab's contents go through its TabManager, the rest are (de)activated
		static void Open(string typeName, bool open)
		{
			GameObject go = Find(typeName, false).gameObject;
			foreach (SYVIRIO.Tab tab in Resources.FindObjectsOfTypeAll(typeof(SYVIRIO.Tab)))
				if (open && !tab.Contents.activeSelf && tab.Contents.GetComponent(TypeOf(typeName)) != null)
					go = tab.Contents;	// of pages alike (the mall's), the one not shown
			foreach (SYVIRIO.Tab tab in Resources.FindObjectsOfTypeAll(typeof(SYVIRIO.Tab)))
				if (tab.Contents == go && open)
				{
					tab.GetComponentInParent<SYVIRIO.TabManager>().SetActiveTab(tab);
					return;
				}
			go.SetActive(open);
		}

		// pointer events go to the topmost handler whose rect holds the point, else to the tank
		static void Pointer(string[] w, bool tap)
		{
			var pos = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
			Input.mousePosition = pos;
			var e = new PointerEventData { position = pos };
			if (tap)
			{
				foreach (var h in Targets<IPointerDownHandler>(pos)) h.OnPointerDown(e);
				foreach (var h in Targets<IPointerUpHandler>(pos)) h.OnPointerUp(e);
				foreach (var h in Targets<IPointerClickHandler>(pos)) h.OnPointerClick(e);
			}
			else
			{
				foreach (var h in Targets<IBeginDragHandler>(pos)) h.OnBeginDrag(e);
				foreach (var h in Targets<IDragHandler>(pos)) h.OnDrag(e);
				foreach (var h in Targets<IEndDragHandler>(pos)) h.OnEndDrag(e);
			}
		}

		static T[] Targets<T>(Vector2 pos) where T : class
		{
			var corners = new Vector3[4];
			Component hit = null;
			foreach (Component c in Resources.FindObjectsOfTypeAll(typeof(T)))
			{
				var rt = c.transform as RectTransform;
				if (!c.gameObject.activeInHierarchy || c is TankUI || rt == null || rt.rect.width == 0)
					continue;
				rt.GetWorldCorners(corners);
				Vector3 a = Camera.main.WorldToScreenPoint(corners[0]), b = Camera.main.WorldToScreenPoint(corners[2]);
				if (pos.x >= Math.Min(a.x, b.x) && pos.x <= Math.Max(a.x, b.x) && pos.y >= Math.Min(a.y, b.y) && pos.y <= Math.Max(a.y, b.y))
					hit = c;
			}
			if (hit == null)
				hit = Resources.FindObjectsOfTypeAll(typeof(TankUI)).Cast<Component>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
			return hit is T ? new[] { (T)(object)hit } : new T[0];
		}

		// a member path (Type.Member.Member...) or the component's own public properties, as JSON
		public static string Show(string path)
		{
			string[] p = path.Split('.');
			object o = p[0] == "GameMgr" ? GameMgr.Instance : (object)Find(p[0], false);
			if (p.Length == 1)
				return JsonConvert.SerializeObject(o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.Where(x => x.GetIndexParameters().Length == 0).ToDictionary(x => x.Name, x => x.GetValue(o)), Settings);
			for (int i = 1; i < p.Length; i++)
			{
				const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
				PropertyInfo pi = o.GetType().GetProperty(p[i], all);
				o = pi != null ? pi.GetValue(o) : o.GetType().GetField(p[i], all).GetValue(o);
			}
			return JsonConvert.SerializeObject(o, Settings);
		}

		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			Converters = { new NameOnly() },
		};

		// engine objects show by name
		class NameOnly : JsonConverter
		{
			public override bool CanConvert(Type t) { return typeof(UnityEngine.Object).IsAssignableFrom(t); }
			public override void WriteJson(JsonWriter w, object v, JsonSerializer s) { w.WriteValue(((UnityEngine.Object)v).name); }
			public override object ReadJson(JsonReader r, Type t, object e, JsonSerializer s) { throw new NotSupportedException(); }
		}
		#endregion
	}
}
