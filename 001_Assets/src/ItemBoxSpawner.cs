/*
 * Spawns item box prefabs as children of m_contents in three ways: at random from the top of the
 * screen, in timed gift bursts, or on demand with a payload. Each typed creator takes the first
 * Desc of its type, casts the box to the matching subclass, fills its value and sets
 * PerformClickOnStart so a touched box flies straight to its target. A creator returns null when
 * no Desc has its type. Because this class is not a MonoBehaviour, it uses TankUI to run
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SYVIRIO;

[System.Serializable]
public class ItemBoxSpawner {

	[SerializeField]
	private Desc[] m_descs;
	[SerializeField]
	private Transform m_contents;
	[SerializeField]
	private float m_maxRatio = 100;

	/// <summary>
	/// Each call rolls every Desc in order, with a chance of about m_ratio / m_maxRatio (10 in 100
	/// with the defaults), and spawns at most one box at a random x along the top edge. Earlier
	/// Descs are rolled first, so they take precedence.
	/// </summary>
	public void Update()
	{
		if(Singleton<GameMgr>.Instance.PauseAll)
			return;

		foreach(var desc in m_descs)
		{
			if(Random.Range(0, m_maxRatio) < desc.m_ratio)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, Singleton<GameMgr>.Instance.TankUI.ScreenToCanvasRect(new Vector2(Random.Range(0, Screen.width), Screen.height)));
				break;
			}
		}
	}

	private IEnumerator CoGiftEvent(Desc desc, float interval, float timeout)
	{
		// Elapsed counts intervals, not real time: an interval of 0.5 and a timeout of 3 spawn six
		// boxes, at steps 0 through 2.5. Paused frames add nothing.
		float elapsed = 0;
		while(elapsed < timeout)
		{
			if(Singleton<GameMgr>.Instance.PauseAll)
			{
				yield return null;
				continue;
			}
			var item = CreateItemBox(desc.m_itemBoxPrefab, Singleton<GameMgr>.Instance.TankUI.ScreenToCanvasRect(new Vector2(Random.Range(0, Screen.width), Screen.height)));
			yield return new WaitForSeconds(interval);
			elapsed += interval;
		}
	}

	public void GiftEvent(GameMgr.ItemBoxType itemType, float interval, float timeout)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == itemType)
			{
				// Runs on TankUI because this class cannot host a coroutine. Only the first Desc
				// of the type is used, and a type with no Desc starts nothing.
				Singleton<GameMgr>.Instance.TankUI.StartCoroutine(CoGiftEvent(desc, interval, timeout));
				break;
			}
		}
	}

	public HeartItemBox CreateHeartItemBox(Vector3 pos, BigInteger value, bool touched)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == GameMgr.ItemBoxType.Heart)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, pos);
				// The cast throws if the Heart prefab's ItemBox is not a HeartItemBox.
				var heartItemBox = (HeartItemBox)item;
				heartItemBox.XP = value;

				item.PerformClickOnStart = touched;
				// A touched box starts small and grows to full size while flying to its target.
				if(touched)
				{
					item.transform.localScale = Vector3.one * 0.3f;
					item.GoalScale = Vector3.one;
				}

				return heartItemBox;
			}
		}
		return null;
	}

	public GoldItemBox CreateGoldItemBox(Vector3 pos, int value, bool touched)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == GameMgr.ItemBoxType.Gold)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, pos);
				var goldItemBox = (GoldItemBox)item;
				goldItemBox.Gold = value;

				item.PerformClickOnStart = touched;
				return goldItemBox;
			}
		}
		return null;
	}

	public FoodItemBox CreateFoodItemBox(Vector3 pos, int value, bool touched)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == GameMgr.ItemBoxType.Food)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, pos);
				var foodItemBox = (FoodItemBox)item;
				foodItemBox.Food = value;

				item.PerformClickOnStart = touched;
				return foodItemBox;
			}
		}
		return null;
	}

	public AdultFishItemBox CreateAdultFishItemBox(Vector3 pos, int value, bool touched)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == GameMgr.ItemBoxType.AdultFish)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, pos);
				var adultFishItemBox = (AdultFishItemBox)item;
				adultFishItemBox.RefFishSpawner = Singleton<GameMgr>.Instance.RefFishSpawners.Get(value);

				item.PerformClickOnStart = touched;
				if(touched)
				{
					item.transform.localScale = Vector3.one * 0.3f;
					item.GoalScale = Vector3.one;
				}

				return adultFishItemBox;
			}
		}
		return null;
	}
	public SweetHeartFishItemBox CreateSweetHeartFishItemBox(Vector3 pos, FishUI fishUI, bool touched)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == GameMgr.ItemBoxType.SweetHeartFish)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, pos);
				var sweetHeartFishItemBox = (SweetHeartFishItemBox)item;
				sweetHeartFishItemBox.RefFishSpawner = fishUI.RefFishSpawner;
				sweetHeartFishItemBox.Gender = fishUI.Fish.m_gender;

				item.PerformClickOnStart = touched;
				if(touched)
				{
					item.transform.localScale = Vector3.one * 0.3f;
					item.GoalScale = Vector3.one;
				}

				return sweetHeartFishItemBox;
			}
		}
		return null;
	}
	public EggFishItemBox CreateEggFishItemBox(Vector3 pos, FishUI father, FishUI mother, bool touched)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == GameMgr.ItemBoxType.EggFish)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, pos);
				var eggFishItemBox = (EggFishItemBox)item;
				eggFishItemBox.RefFishSpawner = father.RefFishSpawner;
				eggFishItemBox.FatherFishDNA = father.Fish.m_dna;
				// The egg takes the father's species and the higher generation of the two parents,
				// e.g. 2 and 5 give 5.
				eggFishItemBox.Generation = Mathf.Max(father.Fish.m_generation, mother.Fish.m_generation);
				eggFishItemBox.FatherFishSize = father.Fish.m_maxSize;
				eggFishItemBox.MotherFishDNA = mother.Fish.m_dna;
				eggFishItemBox.MotherFishSize = mother.Fish.m_maxSize;

				item.PerformClickOnStart = touched;

				return eggFishItemBox;
			}
		}
		return null;
	}

	public BreederFameItemBox CreateBreederFameItemBox(Vector3 pos, int value, bool touched)
	{
		foreach(var desc in m_descs)
		{
			if(desc.m_type == GameMgr.ItemBoxType.BreederFame)
			{
				var item = CreateItemBox(desc.m_itemBoxPrefab, pos);
				var breederFameItemBox = (BreederFameItemBox)item;
				breederFameItemBox.XP = value;

				item.PerformClickOnStart = touched;
				return breederFameItemBox;
			}
		}
		return null;
	}

	private ItemBox CreateItemBox(GameObject prefab, Vector3 pos)
	{
		GameObject item = GameObject.Instantiate(prefab);
		// Position and scale are set after parenting, so pos is in m_contents' local space.
		item.transform.SetParent(m_contents);
		item.transform.localPosition = pos;
		item.transform.localScale = Vector3.one;

		// Null if the prefab has no ItemBox component.
		var itemBox = item.GetComponent<ItemBox>();
		return itemBox;
	}

	/// <summary>
	/// Returns the first child box, in hierarchy order, that is neither touched nor already
	/// claimed, and marks it claimed so later calls skip it. Returns null when none is left.
	/// </summary>
	public ItemBox GetRandomItemBox()
	{
		var items = m_contents.GetComponentsInChildren<ItemBox>();
		foreach(var item in items)
		{
			if(item.Touched == false)
			if(item.Ggym == false)
			{
				item.Ggym = true;
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Spawn entry for one type; Update compares m_ratio against m_maxRatio.
	/// </summary>
	[System.Serializable]
	private class Desc
	{
		public GameMgr.ItemBoxType m_type;
		public GameObject m_itemBoxPrefab;
		public float m_ratio = 10;
	}
}
