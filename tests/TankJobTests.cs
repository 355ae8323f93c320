// Jobs 6-11: the new game's tutorial, dropping food, calling fish, fish eating and growing, food regenerating,
// the food factory; played from typed commands as a player would.
using System;
using System.Linq;
using Example;
using SYVIRIO;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the tank jobs through Program.Run text commands (open, click, tap, drag, wait) and asserts
/// on the game objects behind the screens. Tap and drag coordinates are screen pixels, made from
/// canvas positions by adding 360 and 640. Time moves only through Program.Wait, so WaitFor polls
/// in three-second steps while feeding or collecting. Each test starts from a new guest game or
/// from LoadGame, which seeds a saved Home with young guppies.
/// </summary>
public class TankJobTests
{
	static GameMgr Mgr { get { return GameMgr.Instance; } }

	// a saved Home with young guppies at `pos` (canvas), then "play as guest"
	static TankUI LoadGame(int fishes, Vector2 pos)
	{
		// The callback edits the Home before play starts. Each fish is spawner 1 with a max size
		// of 4.5, and all sit at the same pos.
		return Game.Play(home => {
			for (int i = 0; i < fishes; i++)
			{
				Fish fish = home.Tanks[0].CreateFish(Mgr.RefFishSpawners.Get(1));
				fish.m_maxSize = 4.5f;
				fish.m_pos = pos;
			}
		});
	}

	static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Run(line);
	}

	static bool WaitFor(Func<bool> done, float seconds, Action each = null)
	{
		// Runs each, then waits 3 seconds, until done or the time is spent; 60 seconds allows at
		// most 20 rounds. done is read once more at the end, so a condition met by the last wait
		// still counts.
		for (float t = 0; t < seconds && !done(); t += 3)
		{
			if (each != null)
				each();
			Program.Wait(3);
		}
		return done();
	}

	// taps food onto each fish (screen = canvas + half the screen)
	static void Feed(TankUI tank, bool refill = true)
	{
		// Below 5 foods, the factory's auto speed refills first, then the food tab is opened again
		// so the taps drop food.
		if (refill && tank.FoodRecharger.Food < 5)
			Run("open FactoryFoodTabContents", "click FactoryFoodTabContents.OnClickAutoSpeed", "open FoodTabContents");
		foreach (FishUI fish in tank.Fishes)
			Program.Run(string.Format("tap {0} {1}", (int)fish.transform.localPosition.x + 360, (int)fish.transform.localPosition.y + 640));
	}

	// the speech of a tutorial step to its end
	static void Speech(string step)
	{
		Run("click " + step + ".OnClick", "click SpeechBox.OnClickNext");
	}

	static bool Active(string type)
	{
		// Passing false lets Find return an inactive object, so the check can report false instead
		// of failing.
		return Program.Find(type, false).gameObject.activeInHierarchy;
	}

	[Fact]
	public void NewGameTutorialPlaysToItsEnd()
	{
		TankUI tank = Game.NewGuestGame();
		Assert.Single(tank.Home.Tanks);
		Assert.Equal(0, tank.Tank.Id);
		Speech("PrologueUI");
		Run("wait 1", "open ShopTabContents", "wait 1");
		Speech("HowToBuyFishUI");
		Run("click MallContentsUI.OnClickReward", "click MallContentsUI.OnClickReward", "click MallContentsUI.OnClickReward", "wait 1");
		Speech("HowToBuyFishUI");
		Run("click InternetMallUI.OnCloseClick", "wait 2");
		Speech("HowToBuyFishUI");
		Run("wait 1");
		Speech("HowToUseFishBowlUI");
		Run("click FishBowl.OnClick", "wait 3", "click FishBowl.OnClick", "wait 3", "click FishBowl.OnClick", "wait 4");
		Assert.Equal(3, tank.Fishes.Count);
		Speech("HowToUseFishBowlUI");
		Run("wait 1");
		Speech("HowToSeeFishInfoUI");
		Run("wait 1", "click FishUI.OnClickShowInfo", "wait 7");
		Speech("HowToSeeFishInfoUI");
		Run("wait 1");
		// feed: all ten foods, then the factory, then until a fish grows
		Speech("HowToFeedFishUI");
		Run("open FoodTabContents", "wait 1");
		// No refill here: the tutorial step waits until all the starting foods are spent.
		Assert.True(WaitFor(() => tank.FoodRecharger.Food == 0, 60, () => Feed(tank, false)));
		Program.Wait(1);
		Speech("HowToFeedFishUI");
		Run("open FactoryFoodTabContents", "click FactoryFoodTabContents.OnClickAutoSpeed", "wait 1", "open FoodTabContents");
		Assert.True(WaitFor(() => tank.Fishes.Any(f => f.Age > 0), 120, () => Feed(tank)));
		Program.Wait(3);
		Speech("HowToFeedFishUI");
		Assert.True(WaitFor(() => tank.Fishes.Any(f => f.Age == 1), 240, () => Feed(tank)));
		Program.Wait(2);
		Speech("HowToGrowthToAdultFishUI");
		// the adult falls sick: show its info and scratch it, following it
		Run("wait 4");
		Speech("HowToSeeAdultFishInfoUI");
		Run("open VoidTabContents", "wait 1");
		var sick = (FishUI)Program.Find("FishUI");
		// Up to four rounds while the fish stays sick. Each round rubs an 11 by 11 grid of drags
		// around the fish, from -80 to 80 in steps of 15, reading its position again for each row.
		for (int i = 0; i < 4 && sick.FishState == GameMgr.FishState.Sick; i++)
		{
			Run("click FishUI.OnClickShowInfo");
			for (int dy = -80; dy <= 80; dy += 15)
			{
				Vector3 p = sick.transform.localPosition;
				for (int dx = -80; dx <= 80; dx += 15)
					Program.Run(string.Format("drag {0} {1}", (int)p.x + 360 + dx, (int)p.y + 640 + dy));
			}
			Program.Wait(1);
		}
		Assert.Equal(GameMgr.FishState.Nothing, sick.FishState);
		Program.Wait(1);
		Speech("HowToSeeAdultFishInfoUI");
		// the lab opens once gold buys a food lab subject: collect what the item boxes bring
		Assert.True(WaitFor(() => tank.CanFoodLab, 1800, () => {
			foreach (string box in new[] { "GoldItemBox", "HeartItemBox", "FoodItemBox", "BreederFameItemBox", "AdultFishItemBox" })
				try { Program.Run("click " + box + ".OnClick"); } catch (ArgumentException) { }
		}));
		Program.Wait(2);
		Speech("HowToUseFishLabUI");
		Run("open FishLabTabContents", "wait 1", "open VoidTabContents", "wait 1");
		Speech("HowToUseFishLabUI");
		Assert.True(Active("HowToReBuyFishUI"));
		Speech("HowToReBuyFishUI");
		Assert.False(Active("HowToReBuyFishUI"));
		// Finishing the tutorial turns on offline rewards, fish state generation and item boxes,
		// and leaves nothing paused.
		Assert.True(tank.CanOfflineReward && tank.CanFishStateGen && tank.CanSpawnItemBox);
		Assert.False(Mgr.PauseAll);
	}

	[Fact]
	public void TappingInTheFoodMenuDropsFoodAndTheBundleDropsFifty()
	{
		TankUI tank = LoadGame(0, Vector2.zero);
		FoodRecharger food = tank.FoodRecharger;
		// (360, 900) is canvas (0, 260). One tap spends a food, 10 to 9, and counts one toward the
		// bundle.
		Run("open FoodTabContents", "tap 360 900");
		Assert.Equal(9, food.Food);
		Assert.Equal(1, food.FoodBundle);
		var ui = (FoodUI)Program.Find("FoodUI");
		float y = ui.Food.m_pos.y;
		Program.Wait(2);
		// The dropped food sinks, so its y falls within two seconds.
		Assert.True(ui.Food.m_pos.y < y);
		// a thousand taps, the factory's ad refilling the food
		while (food.FoodBundle < food.MaxFoodBundle)
		{
			if (food.Food == 0)
				Run("open FactoryFoodTabContents", "click FactoryFoodTabContents.OnClickAutoSpeed", "open FoodTabContents");
			Program.Run("tap 360 900");
		}
		// Waiting lets every tapped food time out, so the bundle's 50 are the only foods counted
		// after it.
		Program.Wait(11);	// the dropped foods time out
		Assert.Empty(tank.Tank.Foods);
		int left = food.Food;
		Run("click TankUI.OnFoodBundle", "wait 2");
		Assert.Equal(50, tank.Tank.Foods.Count);
		Assert.Equal(0, food.FoodBundle);
		// The bundle's foods are not taken from the food counter.
		Assert.Equal(left, food.Food);
	}

	[Fact]
	public void DraggingInTheVoidMenuCallsTheFishAndSplashesTheWater()
	{
		TankUI tank = LoadGame(1, new Vector2(200, -200));
		FishUI fish = tank.Fishes.First();
		var heights = (float[])Scenes.Get(tank.WaterManager, "m_heights");
		// Heights are read by reflection, and the water is all zeros before any drag.
		Assert.All(heights, h => Assert.Equal(0f, h));
		for (int i = 0; i < 30; i++)
			Program.Run("drag 360 640");
		Assert.True(((Vector2)fish.Fish.m_pos).magnitude < 80);
		Assert.Contains(heights, h => h != 0);
		Assert.True(((ParticleSystem)Scenes.Get(tank.WaterManager, "m_splashParticle")).isPlaying);
	}

	[Fact]
	public void FedFishGainXPGrowToAdultAndGiveHearts()
	{
		TankUI tank = LoadGame(1, new Vector2(0, -200));
		FishUI fish = tank.Fishes.First();
		Run("open FoodTabContents");
		Assert.True(WaitFor(() => fish.Age == 1, 240, () => Feed(tank)));
		Program.Wait(2);
		// At age 1 the fish has reached level 3.
		Assert.Equal(3, fish.Fish.m_level);
		Assert.True(tank.HeartXP >= 12);	// a heart a food: 4 + 8 foods
	}

	[Fact]
	public void FoodRegeneratesEachMinuteUpToTheMax()
	{
		TankUI tank = LoadGame(0, Vector2.zero);
		FoodRecharger food = tank.FoodRecharger;
		int before = food.Food;
		// Waits half a second past the next minute tick, so exactly one generation of FoodGenCount
		// has landed.
		Program.Wait(60.5f - food.ElapsedTime);
		Assert.Equal(before + food.FoodGenCount, food.Food);
		food.Food = food.MaxFood;
		// At the max, a whole minute adds nothing.
		Program.Wait(61);
		Assert.Equal(food.MaxFood, food.Food);
	}

	[Fact]
	public void FactoryTapsCookFoodAndTheAdFillsIt()
	{
		TankUI tank = LoadGame(0, Vector2.zero);
		FoodRecharger food = tank.FoodRecharger;
		Run("open FoodTabContents");
		while (food.Food > 0)
			Program.Run("tap 360 900");
		Run("open FactoryFoodTabContents");
		for (int i = 0; i < 10; i++)
			Program.Run("tap 360 640");
		Program.Wait(2.5f);
		// Ten factory taps cook a single food.
		Assert.Equal(1, food.Food);
		Run("click FactoryFoodTabContents.OnClickAutoSpeed");
		Assert.Equal(food.MaxFood, food.Food);
	}
}
