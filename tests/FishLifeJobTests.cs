// Jobs 12-17, 22, 26, 27: item boxes, mating, sickness, adult gift, gacha machine, fish bowl, hearts, snails and crabs,
// offline reward; played on a saved Home loaded as a guest (no tutorial).
using System;
using System.Linq;
using Example;
using SYVIRIO;
using UnityEngine;
using Xunit;

public class FishLifeJobTests
{
	static GameMgr Mgr { get { return GameMgr.Instance; } }
	static TankUI Tank { get { return Mgr.TankUI; } }

	// a saved Home with `adults` grown guppies (male, female, ...), then "play as guest"
	static TankUI LoadGame(int adults, Action<Home> more = null)
	{
		return Game.Play(home => {
			for (int i = 0; i < adults; i++)
			{
				Fish fish = home.Tanks[0].CreateFish(Mgr.RefFishSpawners.Get(1));
				fish.m_level = 3;
				fish.m_maxSize = 4.5f;
			}
			if (more != null)
				more(home);
		});
	}

	// a typed command; false when its target isn't there (no such box now)
	static bool Try(string line)
	{
		try { Program.Run(line); return true; }
		catch (ArgumentException) { return false; }
	}

	// waits up to `seconds` until the condition holds
	static bool WaitFor(Func<bool> done, float seconds)
	{
		// Steps are whole game seconds. done is checked once more after the last wait, so even a
		// limit of 0 checks once. done may act, as the item-box taps do.
		for (float t = 0; t < seconds && !done(); t += 1)
			Program.Wait(1);
		return done();
	}

	static FishUI OneFish { get { return (FishUI)Program.Find("FishUI"); } }

	static int Int(BigInteger v) { return (int)v; }

	[Fact]
	public void ItemBoxesSpawnAndTappingGivesTheirReward()
	{
		TankUI tank = LoadGame(0);
		Assert.True(WaitFor(() => {
			// Every box kind is tried each second. A box not spawned yet makes Try false and is
			// simply tried again next second.
			foreach (string box in new[] { "GoldItemBox", "HeartItemBox", "BreederFameItemBox" })
				Try("click " + box + ".OnClick");
			return Int(tank.Gold) > 0 && Int(tank.HeartXP) > 0 && tank.BreederFame > 0;
		}, 3000));
	}

	[Fact]
	public void AdultsMateForHeartsAndTheTappedEggHatchesTheNextGeneration()
	{
		TankUI tank = LoadGame(2, home => { foreach (Fish f in home.Tanks[0].Fishes) f.m_xp = 12; });
		Assert.True(WaitFor(() => Try("click EggFishItemBox.OnClick"), 900));
		Program.Wait(3);
		// Exactly 200, so no other heart income may come in during these seconds.
		Assert.Equal(200, Int(tank.HeartXP));
		// The two parents plus the hatchling.
		Assert.Equal(3, tank.Tank.Fishes.Count);
		Assert.Contains(tank.Tank.Fishes, f => f.m_generation == 2 && f.m_level == 1);
		Assert.Equal(1, tank.FishHatchingEggAchievementMgr.GetSubjectTotalXP(1));
	}

	[Fact]
	public void EggsTakeTheGeneOfEitherParent()
	{
		TankUI tank = LoadGame(2);
		FishUI father = tank.Fishes.First(f => f.Fish.m_gender == GameMgr.Gender.Male), mother = tank.Fishes.First(f => f != father);
		father.Fish.m_dna = 16;
		mother.Fish.m_dna = 17;	// half the eggs 17, as with the genes the other way round
		bool seventeen = false;
		// Each egg has a one-in-two chance of 17, so 30 misses in a row come about once in 2^30,
		// roughly one in a billion runs.
		for (int i = 0; i < 30 && !seventeen; i++)
		{
			tank.ItemBoxSpawner.CreateEggFishItemBox(Vector3.zero, father, mother, true);
			Program.Wait(3);
			FishUI baby = tank.Fishes.First(f => f != father && f != mother);
			seventeen = baby.Fish.m_dna == 17;
			// Removing the baby lets the next pass's First find the new hatchling instead of this
			// one.
			tank.RemoveFish(baby);
		}
		Assert.True(seventeen);
	}

	[Fact]
	public void SickFishIsHealedByScratchingIt()
	{
		TankUI tank = LoadGame(1);
		tank.FoodRecharger.Food = 0;	// fed it all
		Assert.True(WaitFor(() => tank.FishStateGenSystem.HaveSickFish, 900));
		FishUI fish = OneFish;
		Assert.Equal(GameMgr.FishState.Sick, fish.FishState);
		Scenes.Set(tank.FishStateGenSystem, "m_ratio", 0f);	// it falls sick no more once healed
		Program.Run("click FishUI.OnClickShowInfo");
		// zigzag over the magnified fish (3x its 50-unit scratch area), following it
		for (int row = 0; row < 8; row++)
			for (int side = -1; side <= 1; side += 2)
			{
				Vector3 p = fish.transform.localPosition;
				// Local position to screen by adding half of the 720x1280 screen. A fish at (0, 0)
				// gives row 0 strokes at (290, 574) and (430, 574). Odd rows swap sides so the
				// path zigzags. Rows rise 19 units each, 133 over all eight. The position is read
				// again each stroke because the fish swims.
				Program.Run(string.Format("drag {0} {1}", (int)p.x + 360 + (row % 2 == 0 ? side : -side) * 70, (int)p.y + 640 - 66 + 19 * row));
			}
		Program.Wait(1);
		Assert.Equal(GameMgr.FishState.Nothing, fish.FishState);
		Assert.False(tank.FishStateGenSystem.HaveSickFish);
		// Healing also has to leave a food box that can be tapped within five seconds.
		Assert.True(WaitFor(() => Try("click FoodItemBox.OnClick"), 5));
	}

	[Fact]
	public void AdultGiftOpensGachaWithItsScoreAndTheCardDrawPays()
	{
		TankUI tank = LoadGame(1);
		FishUI fish = OneFish;
		Assert.True(WaitFor(() => fish.CanAdultGift, 900));
		Program.Run("click FishUI.OnClickAdultGift");
		var gacha = (GachaMachineUI)Program.Find("GachaMachineUI");
		Assert.Equal(1, gacha.BaseScore);
		Assert.Equal(3, gacha.GachaCapsuleCount);
		Assert.False(fish.CanAdultGift);
		Program.Run("close GachaMachineUI");

		// The card's prize may be gold, hearts or food, so their sum must grow.
		int before = Int(tank.Gold) + Int(tank.HeartXP) + tank.FoodRecharger.Food;
		Program.Run("open AdultGiftUI");
		Program.Wait(3);
		Program.Run("click CardBoard.OnClickCard 0");
		Program.Run("click AdultGiftUI.OnCloseClick");
		Program.Run("click AdultGiftADRewardUI.OnCloseClick");
		Program.Wait(3);
		// The gift, card and ad menus must leave no pause behind.
		Assert.False(Mgr.PauseAll);
		Assert.True(Int(tank.Gold) + Int(tank.HeartXP) + tank.FoodRecharger.Food > before);
	}

	// pulls until a capsule holds something (a Nothing is pulled again with an ad), then closes with `close`
	static void PullAndTake(TankUI tank, string close, int per)
	{
		Program.Run("click GachaMachineUI.OnClick");
		Program.Wait(2);
		// ContentsType 0 is Nothing. Only one extra pull is made.
		if (Program.Show("GachaMachineUI.m_selectedCapsule.ContentsType") == "0")
		{
			Program.Run("click GachaMachineUI.OnClickAgain");
			Program.Run("click GachaMachineUI.OnClick");
			Program.Wait(2);
		}
		var type = (GachaCapsule.Type)int.Parse(Program.Show("GachaMachineUI.m_selectedCapsule.ContentsType"));
		int count = int.Parse(Program.Show("GachaMachineUI.m_selectedCapsule.Contents"));
		Func<int> have = () => type == GachaCapsule.Type.Gold ? Int(tank.Gold) : type == GachaCapsule.Type.Heart ? Int(tank.HeartXP)
			: type == GachaCapsule.Type.Food ? tank.FoodRecharger.Food : tank.BreederFame;
		int before = have();
		Scenes.Set(tank.FoodRecharger, "m_elapsedTime", 0f);	// no food grows back in these seconds
		Program.Run("click GachaMachineUI." + close);
		Program.Wait(3);
		// per is 1 for a plain close and 2 with the ad reward, so a 5-gold capsule taken with the
		// ad adds 10.
		Assert.Equal(before + count * per, have());
		Assert.False(Program.Find("GachaMachineUI", false).gameObject.activeSelf);
	}

	[Fact]
	public void GachaMachinePaysTheCapsuleOnceOrTwiceWithAnAd()
	{
		TankUI tank = LoadGame(1);
		Assert.True(WaitFor(() => OneFish.CanAdultGift, 900));
		Program.Run("click FishUI.OnClickAdultGift");
		PullAndTake(tank, "OnCloseClick 1", 1);
		Program.Run("open GachaMachineUI");
		PullAndTake(tank, "OnClickADReward", 2);
		Assert.False(Mgr.PauseAll);

		// the drawn capsule rests on the goal; an empty one pulled again with an ad is gone
		var gacha = (GachaMachineUI)Program.Find("GachaMachineUI", false);
		var goal = (Transform)Scenes.Get(gacha, "m_gachaRewardGoalPivot");
		goal.localPosition = new Vector3(0, 200, 0);	// above the machine, as in the scene
		GachaCapsule empty = null;
		// Up to 30 draws until one is empty. Capsules holding something are taken and closed.
		for (int i = 0; i < 30 && empty == null; i++)
		{
			Program.Run("open GachaMachineUI");
			Program.Run("click GachaMachineUI.OnClick");
			Program.Wait(2);
			var drawn = (GachaCapsule)Scenes.Get(gacha, "m_selectedCapsule");
			Assert.True(Vector3.Distance(goal.position, drawn.transform.position) < 0.001f);
			if (drawn.ContentsType == GachaCapsule.Type.Nothing)
				empty = drawn;
			else
				Program.Run("click GachaMachineUI.OnCloseClick 1");
		}
		Program.Run("click GachaMachineUI.OnClickAgain");
		// A destroyed Unity object converts to false.
		Assert.False(empty);
		Program.Run("close GachaMachineUI");
	}

	[Fact]
	public void FishBowlReleasesTheBoughtFishIntoTheTank()
	{
		TankUI tank = LoadGame(0, home => home.Gold = 1000);
		Program.Run("open ShopTabContents");
		Program.Wait(1);
		Scenes.Set(Program.Find("InternetMallUI"), "m_gachaRandomRatio", 0f);	// no gacha machine after the reward
		Program.Run("click MallContentsUI.OnClickReward");
		Assert.Equal(1, tank.FishBowl.GachaCapsuleCount);
		Program.Run("click InternetMallUI.OnCloseClick");
		Program.Wait(1);
		Assert.True(tank.FishBowl.gameObject.activeSelf);
		Program.Run("click FishBowl.OnClick");
		Program.Wait(4);
		Assert.False(tank.FishBowl.gameObject.activeSelf);
		Assert.False(Mgr.PauseAll);
		FishUI fish = Assert.Single(tank.Fishes);
		Assert.InRange(fish.Fish.m_pos.y, -640, 320);	// from the sky into the water
	}

	[Fact]
	public void HeartsGrowEachSecondFromLabbedFishAndAchievements()
	{
		TankUI tank = LoadGame(1, home => {
			home.FishLab.LabSubjects[1] = new FishHeartLabSubject { RefSpawnerId = 1, XP = 5 };
			home.FishAdultAchievementMgr.Subjects[1] = new FishAdultAchievement { RefSpawnerId = 1, TotalCompletedCount = 2 };
		});
		int before = Int(tank.HeartXP);
		Program.Wait(10);
		// 7 hearts a second from the lab subject and the achievements together. 9 or 10 ticks fall
		// in 10 seconds, depending on where the first tick lands.
		Assert.InRange(Int(tank.HeartXP) - before, 9 * 7, 10 * 7);
	}

	[Fact]
	public void CrabSpitsItemBoxesAndSnailCollectsThem()
	{
		TankUI tank = LoadGame(0, home => {
			home.CreateSnail(Mgr.RefSnailSpawners.Get(1));
			home.CreateCrab(Mgr.RefCrabSpawners.Get(1));
		});
		var boxes = (Transform)Scenes.Get(tank.ItemBoxSpawner, "m_contents");
		Assert.True(WaitFor(() => boxes.GetComponentsInChildren<ItemBox>().Length >= 5, 40));	// the crab's burst
		Program.Find("SnailUI");
		int food = tank.FoodRecharger.Food;	// a food box's 5 foods count too: more than grow back in a minute
		Assert.True(WaitFor(() => Int(tank.Gold) + Int(tank.HeartXP) + tank.BreederFame > 0 || tank.FoodRecharger.Food >= food + 5, 60));	// no taps: the snail's
	}

	[Fact]
	public void ScratchingTheDirtyTankPaysForTheTimeAway()
	{
		TankUI tank = LoadGame(2, home => {
			home.LastTime = DateTime.Now.AddHours(-2);
			home.FishLab.LabSubjects[1] = new FishHeartLabSubject { RefSpawnerId = 1, XP = 5 };	// 5 hearts a second a fish
		});
		Assert.True(Program.Find("TankDirtyScratchUI").gameObject.activeSelf);
		Assert.True(Mgr.PauseAll);
		// Eight passes, y 40 to 1160. Each pass strokes across the 720-wide screen twice, 80
		// apart, so strokes every 80 units cover the 1280-tall screen.
		for (int y = 40; y < 1280; y += 160)
		{
			Program.Run("drag 10 " + y);
			Program.Run("drag 710 " + y);
			Program.Run("drag 710 " + (y + 80));
			Program.Run("drag 10 " + (y + 80));
		}
		Program.Wait(1);
		Program.Run("click OfflineRewardUI.OnClickClaim");
		Assert.Equal(2 * 120, Int(tank.Gold));
		// Two fish at 5 hearts a second over 7200 to 7210 seconds. The range allows for the time
		// between setting LastTime and claiming.
		Assert.InRange(Int(tank.HeartXP), 2 * 5 * 7200, 2 * 5 * 7210);
		// 50 is the default food cap, so two hours away refill it completely.
		Assert.Equal(50, tank.FoodRecharger.Food);
		Assert.False(Mgr.PauseAll);
	}
}
