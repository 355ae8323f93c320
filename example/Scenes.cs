// The host's part: the two scenes' root objects, with the scene data that the stand-in engine's rule
// (new children for unset fields) cannot give: names, array lengths the code indexes, shared references.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SYVIRIO;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Maps scene names to builder methods that create each scene's root objects; each builder
	/// makes its roots inactive, fills private fields by reflection through Set, Get and Fill, and
	/// activates the roots last so the components only start once their data is in place.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Used both as the scene registered for BuildGame and as TitleUI's m_sceneName, so the
		/// title screen loads the scene this class builds.
		/// </summary>
		public const string Game = "game";

		public static void Register()
		{
			Application.RegisterScene("start", BuildStart);
			Application.RegisterScene(Game, BuildGame);
		}

		#region start
		static void BuildStart()
		{
			Root<ThirdParty.JCGSSDKMgr>("JCGSSDKMgr").SetActive(true);
			Root<FenvoVo.FenvoVoSDKMgr>("FenvoVoSDKMgr").SetActive(true);

			GameObject go = new GameObject("TitleUI");
			go.SetActive(false);
			// Child makes the Buttons object on the first call; the second call finds it and only
			// adds FenvoVo beside Google.
			Child(go, "Buttons/Google");
			Child(go, "Buttons/FenvoVo");
			for (int i = 0; i < 3; i++)
			{
				var fish = Child(go, "GachaFish" + i).AddComponent<StartScene.GachaFish>();
				Set(fish, "m_speeds", new[] { 0.5f, 1f });
				Set(fish, "m_randoms", new[] { 1, 100 });
			}
			var title = go.AddComponent<StartScene.TitleUI>();
			Set(title, "m_sceneName", Game);
			// Only Korean and English have entries here, each pointing at its resource path, e.g.
			// Korean at MultiLang/ko.
			Set(title, "m_multiLangDescs", new[] {
				new MultiLang.Desc { Language = SystemLanguage.Korean, Path = "MultiLang/ko" },
				new MultiLang.Desc { Language = SystemLanguage.English, Path = "MultiLang/en" } });
			// Activating only now lets TitleUI start with its scene name, language table and three
			// fish already set.
			go.SetActive(true);
		}
		#endregion

		#region game
		static void BuildGame()
		{
			// the tank: its own rect is the canvas, the screen in canvas units
			GameObject tankGo = new GameObject("TankUI");
			// The tank and the menu stay inactive until the end of this method, so Link can still
			// swap references before any component starts.
			tankGo.SetActive(false);
			var canvas = (RectTransform)tankGo.transform;
			canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
			// The scale makes the canvas exactly as tall as the camera view: with an orthographic
			// size of 5 and a 1920-pixel screen it is 10/1920, so 1920 canvas units cover 10 world
			// units.
			canvas.localScale = Vector3.one * (Camera.main.orthographicSize * 2 / Screen.height);
			GameObject prefabs = Child(tankGo, "Prefabs");
			// Templates sit under this inactive object, so they do not run, and Program's Targets
			// skips them because it ignores objects not active in the hierarchy.
			prefabs.SetActive(false);
			var themes = new GameObject[GameMgr.TANK_LIMIT_MAX];
			for (int i = 0; i < themes.Length; i++)
			{
				themes[i] = Child(tankGo, "Thema" + i);
				for (int level = 1; level <= 5; level++)
					Child(themes[i], "Level" + level).AddComponent<Image>().sprite = new Sprite();
			}
			Child(tankGo, "BackgroundChanger").AddComponent<BackgroundChanger>();
			var tank = tankGo.AddComponent<TankUI>();
			Set(tank, "m_canvasRectTransform", canvas);
			Set(tank, "m_tankThemas", themes);
			Set(tank, "m_levelColors", new Color32[] { new Color32(255, 255, 255, 255), new Color32(128, 128, 128, 255) });
			Set(tank, "m_foodSprites", Blanks<Sprite>(5));
			((Component)Get(tank, "m_waterManager")).transform.localPosition = new Vector3(0, Screen.height * 0.4f, 0);
			Fill(Get(tank, "m_googleAdsManager"), "m_adInfos", 2);
			Set(Get(tank, "m_soundFX"), "clip", new AudioClip());

			// item boxes: one prefab each, spawned now and then (the rarer ones only by the game's calls)
			var spawner = Get(tank, "m_itemBoxSpawner");
			var boxes = new[] {
				ItemBoxPrefab<FoodItemBox>(prefabs, GameMgr.ItemBoxType.Food, 0.02f), ItemBoxPrefab<GoldItemBox>(prefabs, GameMgr.ItemBoxType.Gold, 0.02f),
				ItemBoxPrefab<HeartItemBox>(prefabs, GameMgr.ItemBoxType.Heart, 0.02f), ItemBoxPrefab<AdultFishItemBox>(prefabs, GameMgr.ItemBoxType.AdultFish, 0),
				ItemBoxPrefab<SweetHeartFishItemBox>(prefabs, GameMgr.ItemBoxType.SweetHeartFish, 0), ItemBoxPrefab<EggFishItemBox>(prefabs, GameMgr.ItemBoxType.EggFish, 0),
				ItemBoxPrefab<BreederFameItemBox>(prefabs, GameMgr.ItemBoxType.BreederFame, 0.02f) };
			// Seven new descriptors, filled in the same order as boxes, so element i gets the
			// type, prefab and ratio of boxes[i].
			Array descs = Fill(spawner, "m_descs", boxes.Length);
			for (int i = 0; i < boxes.Length; i++)
			{
				Set(descs.GetValue(i), "m_type", boxes[i].Key);
				Set(descs.GetValue(i), "m_itemBoxPrefab", boxes[i].Value.Key);
				Set(descs.GetValue(i), "m_ratio", boxes[i].Value.Value);
			}
			foreach (string root in new[] { "m_fishesRoot", "m_plantRoot", "m_snailsRoot", "m_crabsRoot" })
				((GameObject)Get(tank, root)).SetActive(true);
			Set(tank.FishBowl, "m_audioClips", Blanks<AudioClip>(2));
			var gacha = Get(tank, "m_gachaMachineUI");
			foreach (object owner in new[] { tank.FishBowl, gacha })	// a capsule's speed range and turn chance (1 in 100)
			{
				var capsule = ((GameObject)Get(owner, "m_gachaFishPrefab")).AddComponent<GachaCapsule>();
				Set(capsule, "m_speeds", new[] { 0.5f, 1f });
				Set(capsule, "m_randoms", new[] { 1, 100 });
			}
			Set(gacha, "m_audioClips", Blanks<AudioClip>(2));
			// Four descriptors, one per entry of gachaTypes in order; their members are named type
			// and sprite, without the m_ prefix.
			Array gachaDescs = Fill(gacha, "m_descs", 4);
			var gachaTypes = new[] { GachaCapsule.Type.Food, GachaCapsule.Type.Gold, GachaCapsule.Type.Heart, GachaCapsule.Type.BreederFame };
			for (int i = 0; i < gachaTypes.Length; i++)
			{
				Set(gachaDescs.GetValue(i), "type", gachaTypes[i]);
				Set(gachaDescs.GetValue(i), "sprite", new Sprite());
			}
			var gift = Get(tank, "m_fishAdultGiftUI");
			Set(gift, "m_audioClips", Blanks<AudioClip>(3));
			foreach (object button in new[] { Get(gacha, "m_againButton"), Get(gift, "m_ad10Button") })
				Child(((Component)button).gameObject, "Text").AddComponent<Text>();
			// the ad reward panel stays up after the gift panel closes: a panel of the tank
			((Component)Get(gift, "m_adRewardUI")).transform.SetParent(tankGo.transform, false);
			// Elements are picked by the enum's integer value, so Food, Gold and Heart must map to
			// 0, 1 and 2 of this three-element array.
			Array giftDescs = Fill(gift, "m_descs", 3);
			foreach (GameMgr.ItemBoxType type in new[] { GameMgr.ItemBoxType.Food, GameMgr.ItemBoxType.Gold, GameMgr.ItemBoxType.Heart })
			{
				Set(giftDescs.GetValue((int)type), "m_type", type);
				Set(giftDescs.GetValue((int)type), "m_sprite", new Sprite());
			}
			// Cards are appended to the list already held in m_cards; a null list there would
			// throw NullReferenceException.
			var cards = (List<Card>)Get(Get(gift, "m_cardBoard"), "m_cards");
			for (int i = 0; i < 3; i++)
				cards.Add(Child(((Component)Get(gift, "m_cardBoard")).gameObject, "Card" + i).AddComponent<Card>());
			Prefab<FishUI>(tank, "m_fishPrefab", 1);
			// the sick fish's scratch area over its sprite
			((RectTransform)((Component)Get(((GameObject)Get(tank, "m_fishPrefab")).GetComponent<FishUI>(), "m_stateScratch")).transform).sizeDelta = new Vector2(50, 50);
			// a plant is dragged where it stands
			((RectTransform)((GameObject)Get(tank, "m_plantPrefab")).transform).sizeDelta = new Vector2(100, 100);
			Prefab<SnailUI>(tank, "m_snailPrefab", 1);
			// the snail crawls to an item box as fast as a fish swims to food
			Set(((GameObject)Get(tank, "m_snailPrefab")).GetComponent<SnailUI>(), "m_foodFollowingSpeed", 200f);
			Prefab<CrabUI>(tank, "m_crabPrefab", 3);
			// the dirty tank's scratch layer covers the screen
			((RectTransform)((Component)Get(Get(tank, "m_tankDirtyScratchUI"), "m_fx")).transform).sizeDelta = canvas.sizeDelta;

			// the bottom menu and its tabs
			GameObject menu = new GameObject("Menu");
			menu.SetActive(false);
			GameObject solo = Child(menu, "SoloContents");
			solo.SetActive(false);
			var tabs = new List<Tab>();
			var tabManager = Child(menu, "BottomTabs").AddComponent<TabManager>();
			// Tab order fixes the indices used later: 0 void, 1 food, 2 factory food, 3 shop, 4
			// cash shop, 5 fish lab.
			foreach (Type contents in new[] { typeof(VoidTabContents), typeof(FoodTabContents), typeof(FactoryFoodTabContents),
				typeof(ShopTabContents), typeof(CashShopTabContents), typeof(FishLabTabContents) })
			{
				// Tab object names come from the contents type, e.g. FoodTabContents gives
				// FoodTab, and each gets a Button child and an inactive Contents child.
				GameObject tabGo = Child(tabManager.gameObject, contents.Name.Replace("TabContents", "Tab"));
				Child(tabGo, "Button").AddComponent<Button>();
				GameObject c = Child(tabGo, "Contents");
				c.SetActive(false);
				c.AddComponent(contents);
				var tab = tabGo.AddComponent<Tab>();
				Set(tab, "m_contents", c);
				tabs.Add(tab);
			}
			// Stored in the order built above, which matches the tabs[...] indices used for the
			// mall, the cash shop, the lab and Link's byName table.
			Set(tabManager, "m_tabs", tabs.ToArray());
			((RectTransform)tabs[2].Contents.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
			var mall = Child(tabs[3].Contents, "InternetMallUI").AddComponent<InternetMallUI>();
			// the mall's pages, each with its list: the parcel mall shown first, the black market
			var mallTabs = Child(mall.gameObject, "MallTabs").AddComponent<TabManager>();
			// For each mall type, Child(..., type + "/Contents") makes an object named after the
			// enum value, e.g. ParcelMall, with a Contents child; the Tab goes on the named object
			// and the matching scroll list moves under Contents.
			Set(mallTabs, "m_tabs", new[] { GameMgr.MallType.ParcelMall, GameMgr.MallType.BlackMall }.Select(type => {
				GameObject c = Child(mallTabs.gameObject, type + "/Contents");
				Set(c.AddComponent<InternetMallTabContents>(), "m_mallType", type);
				((Component)Get(mall, type == GameMgr.MallType.ParcelMall ? "m_parcelScrollContents" : "m_blackMarketScrollContents")).transform.SetParent(c.transform, false);
				var tab = c.transform.parent.gameObject.AddComponent<Tab>();
				Set(tab, "m_contents", c);
				return tab; }).ToArray());
			mallTabs.SetActiveTab(mallTabs.Tabs[0]);
			// the fish selector's toggles call back as wired in the scene
			var selector = (FishSelectorUI)Get(mall, "m_fishSelectorUI");
			var profile = ((GameObject)Get(selector, "m_prefabFishProfileUI")).AddComponent<FishProfileUI>();
			((Toggle)Get(profile, "m_toggle")).onValueChanged.AddPersistentListener(profile, "OnToggleValueChanged");
			var checkAll = (Toggle)Get(selector, "m_allCheckToggle");
			checkAll.onValueChanged.AddPersistentListener(selector, "OnCheckAllToggle");
			Child(checkAll.gameObject, "Label").AddComponent<Text>();
			Child(tabs[4].Contents, "CashShopUI").AddComponent<CashShopUI>();
			var lab = Child(tabs[5].Contents, "LabUI").AddComponent<LabUI>();
			// a lab subject's upgrade button has its label
			foreach (var p in new[] { new KeyValuePair<string, Type>("m_prefabFoodLabSubject", typeof(FoodLabSubjectContentsUI)),
				new KeyValuePair<string, Type>("m_prefabFoodNutritiousValueLabSubject", typeof(FoodNutritiousValueLabSubjectContentsUI)),
				new KeyValuePair<string, Type>("m_prefabFishLabSubject", typeof(FishHeartLabSubjectContentsUI)),
				new KeyValuePair<string, Type>("m_prefabPlantLabSubject", typeof(PlantLabSubjectContentsUI)) })
				Child(PrefabPart(lab, p.Key, p.Value, "m_button"), "Text").AddComponent<Text>();
			var breeder = Child(menu, "BreederInfoUI").AddComponent<BreederInfoUI>();
			breeder.gameObject.SetActive(false);
			// an achievement's claim button: its image and label
			foreach (var p in new[] { new KeyValuePair<string, Type>("m_prefabFishAdultAchievement", typeof(FishAdultAchievementContentsUI)),
				new KeyValuePair<string, Type>("m_prefabFishBigSizeAchievement", typeof(FishBigSizeAchievementContentsUI)) })
			{
				// Each achievement template gets its component, and the object held in that
				// component's m_claimButton gets an Image and a Text child.
				GameObject claim = PrefabPart(breeder, p.Key, p.Value, "m_claimButton");
				claim.AddComponent<Image>();
				Child(claim, "Text").AddComponent<Text>();
			}
			var tankInfo = Child(menu, "TankInfoUI").AddComponent<TankInfoUI>();
			tankInfo.gameObject.SetActive(false);
			foreach (var p in new[] { new KeyValuePair<string, string>("m_addTankButton", "AddTank"), new KeyValuePair<string, string>("m_levelupTankButton", "LevelUpTank") })
				Child(((Component)Get(tankInfo, p.Key)).gameObject, "NameText").AddComponent<Text>().text = p.Value;

			// The quick-info panel is read through the tank's m_fishQuickInfoSystem, so Link can
			// point every FishQuickInfoUI field at this one.
			var quickInfo = (FishQuickInfoUI)Get(Get(tank, "m_fishQuickInfoSystem"), "m_fishQuickInfoUI");
			// first maps each shared type to the one instance its fields should hold; byName
			// covers Tab fields, with m_gachaTab and m_shopTab both pointing at tabs[3].
			Link(new GameObject[] { tankGo, menu }, new Dictionary<Type, Component> {
				{ typeof(TabManager), tabManager }, { typeof(InternetMallUI), mall }, { typeof(FishBowl), tank.FishBowl },
				{ typeof(GachaMachineUI), (Component)Get(tank, "m_gachaMachineUI") }, { typeof(FishQuickInfoUI), quickInfo },
				{ typeof(DecorationEditorUI), tank.DecorationEditorUI } }, new Dictionary<string, Component> {
				{ "m_voidTab", tabs[0] }, { "m_foodTab", tabs[1] }, { "m_foodFactoryTab", tabs[2] }, { "m_gachaTab", tabs[3] },
				{ "m_shopTab", tabs[3] }, { "m_cashShopTab", tabs[4] }, { "m_labTab", tabs[5] } }, solo);

			// a new game starts with the tutorial
			if (Singleton<GameMgr>.Instance.LoadedHome == null)
				((Component)Get(tank, "m_gameTutorialUI")).gameObject.SetActive(true);
			// The tank is activated before the menu, and the first tab is chosen only after both
			// are active, so the void tab is the one shown at the start.
			tankGo.SetActive(true);
			menu.SetActive(true);
			tabManager.SetActiveTab(tabs[0]);
		}

		/// <summary>
		/// Makes a template object named after T under the inactive prefabs root, e.g. FoodItemBox,
		/// with an Image on a Button child, and returns the box type paired with that object and
		/// its spawn ratio.
		/// </summary>
		static KeyValuePair<GameMgr.ItemBoxType, KeyValuePair<GameObject, float>> ItemBoxPrefab<T>(GameObject prefabs, GameMgr.ItemBoxType type, float ratio) where T : ItemBox
		{
			GameObject go = Child(prefabs, typeof(T).Name);
			Child(go, "Button").AddComponent<Image>();
			go.AddComponent<T>();
			return new KeyValuePair<GameMgr.ItemBoxType, KeyValuePair<GameObject, float>>(type, new KeyValuePair<GameObject, float>(go, ratio));
		}

		// the object of a component's field, on a prefab placeholder that already holds that component
		static GameObject PrefabPart(object owner, string prefab, Type type, string field)
		{
			// Adds the given component type to the object held in the owner's prefab field, then
			// returns the object of whatever component that new component's field holds at once;
			// if that field is still empty right after the component is added, the cast gives null
			// and .gameObject throws.
			return ((Component)Get(((GameObject)Get(owner, prefab)).AddComponent(type), field)).gameObject;
		}

		// a prefab placeholder that already holds T, with its sound clips
		static void Prefab<T>(object owner, string field, int clips) where T : Component
		{
			T c = ((GameObject)Get(owner, field)).AddComponent<T>();
			Set(c, "m_audioClips", Blanks<AudioClip>(clips));
		}

		// the game sets these at run time; the scene leaves them empty
		static readonly Type[] Runtime = { typeof(FishUI), typeof(PlantUI) };

		// shared references: every field of a shared component's type points at that one (the copies the rule
		// made go); Tab fields by name; a solo tab's own tab and its solo contents; tutorial texts
		static void Link(GameObject[] roots, Dictionary<Type, Component> first, Dictionary<string, Component> byName, GameObject solo)
		{
			// Passing true includes components on inactive objects, which matters because both
			// roots are still inactive here.
			var all = roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).ToList();
			foreach (Component c in all)
				if (c is MovingText && c.GetComponent<Text>() == null)
					c.gameObject.AddComponent<Text>();
			// Walks each component's class chain up to, but not including, MonoBehaviour;
			// DeclaredOnly makes each field appear once, at the class that declares it, so private
			// fields of base classes are reached too.
			foreach (Component c in all)
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
					{
						// now is null for fields holding a GameObject or any non-component, so
						// those values are never destroyed below.
						Component to = null, now = f.GetValue(c) as Component;
						// The target is chosen in priority order: m_myTab gets the nearest Tab
						// above the component, then a name found in byName, then the shared
						// instance for the field's type when the field does not hold it yet.
						if (f.Name == "m_myTab")
							to = c.GetComponentInParent<Tab>();
						else if (byName.ContainsKey(f.Name))
							to = byName[f.Name];
						else if (first.ContainsKey(f.FieldType) && now != first[f.FieldType])
							to = first[f.FieldType];
						// This is set regardless of the target chosen above; with no target the
						// loop continues before the destroy step, so nothing is destroyed for this
						// field.
						if (f.Name == "m_soloContents")
							f.SetValue(c, solo);
						// a tutorial step's speech: the language data's key, e.g. HowToBuyFish2 for m_texts2
						if (f.Name.StartsWith("m_texts") && ((string[])f.GetValue(c)).Length == 0)
							f.SetValue(c, new[] { t.Name.Replace("UI", "") + (f.Name.Length > 7 ? f.Name.Substring(7) : "1") });
						// Fields of FishUI or PlantUI type are cleared even when a target was
						// chosen, and they still reach the destroy step below.
						if (Runtime.Contains(f.FieldType))
							f.SetValue(c, null);
						else if (to == null || now == to)
							continue;
						else
							f.SetValue(c, to);
						// Only an old value on a direct child of this component's object is
						// destroyed, i.e. the copy made for the field; an object elsewhere in the
						// scene that the field pointed at is left alone.
						if (now != null && now.transform.parent == c.transform)
							UnityEngine.Object.DestroyImmediate(now.gameObject);
					}
		}
		#endregion

		#region scene data
		static GameObject Root<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.AddComponent<T>();
			return go;
		}

		// a child by path, made where missing
		static GameObject Child(GameObject parent, string path)
		{
			// Reuses an existing child with each segment's name, makes one only when it is
			// missing, and returns the last object of the path.
			foreach (string name in path.Split('/'))
			{
				Transform t = parent.transform.Find(name);
				if (t == null)
				{
					t = new GameObject(name).transform;
					t.SetParent(parent.transform, false);
				}
				parent = t.gameObject;
			}
			return parent;
		}

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Searches the type and then each base type, field before property at each level, because
		/// private members of a base class are not found through the derived type; throws
		/// MissingMemberException with the name if nothing matches.
		/// </summary>
		static MemberInfo Member(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, Any | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
				if (m != null)
					return m;
			}
			throw new MissingMemberException(name);
		}

		/// <summary>
		/// No conversion is done: value must already have the member's type, e.g. float[] for
		/// m_speeds, or reflection throws ArgumentException.
		/// </summary>
		public static void Set(object target, string name, object value)
		{
			MemberInfo m = Member(target.GetType(), name);
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value);
		}

		public static object Get(object target, string name)
		{
			MemberInfo m = Member(target.GetType(), name);
			return m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target);
		}

		// an array field of n new elements
		static Array Fill(object target, string name, int n)
		{
			// The member must be a field of array type; a property name fails the FieldInfo cast.
			Type e = ((FieldInfo)Member(target.GetType(), name)).FieldType.GetElementType();
			Array a = Array.CreateInstance(e, n);
			for (int i = 0; i < n; i++)
				a.SetValue(Activator.CreateInstance(e, true), i);
			Set(target, name, a);
			return a;
		}

		static T[] Blanks<T>(int n) where T : new()
		{
			return Enumerable.Range(0, n).Select(i => new T()).ToArray();
		}
		#endregion
	}
}
