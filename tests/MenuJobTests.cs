// Jobs 18-21, 23-25, 30: internet mall, cash shop, labs, achievements, tanks, fish info, decorations, ads;
// played on a saved Home loaded as a guest (no tutorial).
using System;
using System.Linq;
using Example;
using SYVIRIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its save through LoadGame, so it starts from 300000 gold, 100000 hearts and
/// 1000 fame plus what its lambda adds; the expected totals below are offsets from those numbers.
/// </summary>
public class MenuJobTests
{
	static GameMgr Mgr { get { return GameMgr.Instance; } }

	// a saved Home: 300000 gold, 100000 hearts, 1000 fame, four grown guppies and a young angelfish
	static TankUI LoadGame(Action<Home> more = null)
	{
		// Game.Play saves this Home into PlayerPrefs before the guest start, so the lambda edits
		// the saved Home, not the live TankUI.
		return Game.Play(home => {
			home.Gold = 300000;
			home.HeartXP = 100000;
			home.BreederFame = 1000;
			for (int i = 0; i < 4; i++)
				home.Tanks[0].CreateFish(Mgr.RefFishSpawners.Get(1)).m_level = 3;
			home.Tanks[0].CreateFish(Mgr.RefFishSpawners.Get(2));
			// `more` runs after the defaults, so a test can change them, as the mall test does
			// with the tank level.
			if (more != null)
				more(home);
		});
	}

	// the active one of T that `which` picks (a row of a list)
	static T Row<T>(Func<T, bool> which) where T : Component
	{
		// FindObjectsOfTypeAll also returns inactive objects, so activeInHierarchy keeps only the
		// rows of the page now shown; First throws when none matches, which fails the test.
		return Resources.FindObjectsOfTypeAll(typeof(T)).Cast<T>().First(x => x.gameObject.activeInHierarchy && which(x));
	}

	static int Int(BigInteger v) { return (int)v; }

	[Fact]
	public void InternetMallBuysCollectsSellsAndUnlocks()
	{
		TankUI tank = LoadGame(home => { home.Tanks[0].Level = 3; home.FishAdultAchievementMgr.AddSubject(1).XP = 1; });
		Program.Run("open ShopTabContents");
		Program.Wait(1);
		Assert.True(tank.CanBlackMall && tank.CanParcelMall);
		Program.Run("open InternetMallTabContents");	// the black market page
		// The coin-condition black-mall row costs 100 gold (300000 becomes 299900) and puts one
		// capsule in the fish bowl.
		Row<MallContentsUI>(r => r.MallContents.MallType == GameMgr.MallType.BlackMall && r.MallContents.Conditions[0].m_type == GameMgr.AchievementConditionType.Coin).OnClickReward();
		Assert.Equal(300000 - 100, Int(tank.Gold));
		Assert.Equal(1, tank.FishBowl.GachaCapsuleCount);

		// unlocked with fame, three grown guppies collected for an angelfish
		Program.Run("open InternetMallTabContents");	// the parcel page
		// Lock picks the still-locked parcel row; after OnClickUnlock it must read unlocked.
		MallContentsUI collect = Row<MallContentsUI>(r => r.MallContents.Lock);
		collect.OnClickUnlock();
		collect.OnClickReward();
		// The first three profiles are toggled and handed over, so the guppy count
		// GetFishRefIDCount(1, 1f) drops from four to one while the bowl gains its second capsule.
		foreach (FishProfileUI profile in Program.Find("FishSelectorUI").GetComponentsInChildren<FishProfileUI>().Take(3))
			profile.GetComponentInChildren<Toggle>().OnPointerClick(null);
		Program.Run("click FishSelectorUI.OnClick");
		Assert.False(collect.MallContents.Lock);
		Assert.Equal(2, tank.FishBowl.GachaCapsuleCount);
		Assert.Equal(1, tank.GetFishRefIDCount(1, 1f));

		// the last grown guppy sold, all checked
		Row<MallContentsUI>(r => r.MallContents.RewardFor.m_rewardType == GameMgr.AchievementRewardType.Coin && r.MallContents.MallType == GameMgr.MallType.ParcelMall).OnClickReward();
		Program.Run("click FishSelectorUI.OnCheckAllToggle 1");
		Program.Run("click FishSelectorUI.OnClick");
		Assert.Equal(300000 - 100 + 10, Int(tank.Gold));
		Assert.Equal(0, tank.GetFishRefIDCount(1, 1f));
	}

	[Fact]
	public void CashShopListsProductsAndTheUnpaidPurchaseGivesNothing()
	{
		TankUI tank = LoadGame();
		Program.Run("open CashShopTabContents");
		Program.Wait(1);
		// Assert.Equal compares the sequences in order, so the products must come Snail first,
		// then Crab.
		Assert.Equal(new[] { "Snail", "Crab" }, Program.Find("CashShopUI").GetComponentsInChildren<CashShopContentsUI>().Select(c => c.RefCashShop.rewardType.ToString()));
		// The purchase never completes in this run, so it ends in the failure box and neither a
		// snail nor a crab is added.
		Program.Run("click CashShopContentsUI.OnClick");
		Program.Wait(1);
		Assert.Equal("The purchase did not go through.", ((OkBoxWindowUI)Program.Find("OkBoxWindowUI")).Text);
		Assert.Empty(tank.Home.Snails);
		Assert.Empty(tank.Home.Crabs);
	}

	[Fact]
	public void LabUpgradesSpendGoldOrHeartsAndRaiseTheSubject()
	{
		TankUI tank = LoadGame(home => home.Tanks[0].CreatePlant(Mgr.RefPlantSpawners.Get(1)).m_pos = new Vector2(0, -400));
		Assert.True(tank.CanFoodLab && tank.CanFishLab && tank.CanPlantLab);
		Program.Run("open FishLabTabContents");
		Program.Wait(1);
		int hearts = Int(tank.HeartXP);	// the lab pauses the fish's hearts
		// Food subject 3 costs 100 gold and is expected to lift MaxFood to 55.
		Row<FoodLabSubjectContentsUI>(r => r.RefSubjectId == 3).OnClickUpgrade();
		Assert.Equal(300000 - 100, Int(tank.Gold));
		Assert.Equal(55, tank.FoodRecharger.MaxFood);
		Program.Run("click FishHeartLabSubjectContentsUI.OnClickUpgrade");
		Program.Run("click PlantLabSubjectContentsUI.OnClickUpgrade");
		// The fish heart and plant upgrades take 21 and 20 hearts; reading `hearts` after opening
		// the lab keeps the difference exact.
		Assert.Equal(hearts - 21 - 20, Int(tank.HeartXP));
		Assert.Equal(1, tank.FishLab.GetSubjectTotalXP(1));
		// Compared to three decimal places, since the time is a float.
		Assert.Equal(1.1f, tank.PlantLab.GetGenFoodTime(1), 3);
	}

	[Fact]
	public void BreederInfoListsAchievementsAndClaimPaysFame()
	{
		// XP 3 is enough for HasFishAchievementDone to hold; the claim then adds 5 fame (1005) and
		// counts one completion.
		TankUI tank = LoadGame(home => home.FishAdultAchievementMgr.AddSubject(1).XP = 3);
		Assert.True(tank.HasFishAchievementDone);
		Program.Run("open BreederInfoUI");
		Program.Wait(1);
		Program.Run("click FishAdultAchievementContentsUI.OnClickClaim");
		Assert.Equal(1000 + 5, tank.BreederFame);
		Assert.Equal(1, tank.FishAdultAchievementMgr.Subjects[1].TotalCompletedCount);
	}

	[Fact]
	public void TankInfoAddsLevelsUpAndSelectsTanks()
	{
		TankUI tank = LoadGame();
		Program.Run("open TankInfoUI");
		// Adding a tank costs 200000 gold, leaving 300000 - 200000 = 100000.
		Program.Run("click TankInfoUI.OnClickAddTank");
		Assert.Equal(100000, Int(tank.Gold));
		Program.Run("click TankInfoUI.OnLeftClick");
		int hearts = Int(tank.HeartXP);	// the menu pauses the fish's hearts
		// The level-up is checked on tank.Tank, the tank in play, which reaches level 2 for 300
		// hearts.
		Program.Run("click TankInfoUI.OnClickLevelUp");
		Assert.Equal(hearts - 300, Int(tank.HeartXP));
		Assert.Equal(2, tank.Tank.Level);
		Program.Run("click TankInfoUI.OnCloseClick");
		Program.Wait(6);	// the level 2 background takes over
		// m_tankThemas[0] is the first tank's theme; after the wait its Level1 image is off and
		// Level2 is fully filled.
		Transform theme = ((GameObject[])Scenes.Get(tank, "m_tankThemas"))[0].transform;
		Assert.False(theme.Find("Level1").GetComponent<Image>().enabled);
		Assert.True(theme.Find("Level2").GetComponent<Image>().fillAmount >= 1f);
		Program.Run("open TankInfoUI");
		Program.Run("click TankInfoUI.OnRightClick");
		// Right then Select switches to the added tank, Id 1, which holds no fish.
		Program.Run("click TankInfoUI.OnClickSelect");
		Assert.Equal(1, tank.Tank.Id);
		Assert.Empty(tank.Fishes);
	}

	[Fact]
	public void FishInfoPagesTheFishAndSellsOne()
	{
		TankUI tank = LoadGame();
		Program.Run("click FishUI.OnClickShowInfo");
		Assert.True(((GameObject)Scenes.Get(Scenes.Get(tank, "m_fishQuickInfoSystem"), "m_magnifyingGlass")).activeSelf);
		Program.Run("click FishQuickInfoUI.OnClick");
		// Show's text is trimmed of double quotes before it is compared.
		Func<string, string> text = path => Program.Show("FishInfoUI." + path + ".text").Trim('"');
		// At most five right clicks reach the angelfish, the last of the five fish, so the page
		// reads 5/5; selling it leaves 4/4.
		for (int i = 0; i < 5 && text("m_fishProfileUI.m_fishNameText") != "Angelfish"; i++)
			Program.Run("click FishInfoUI.OnRightClick");
		Assert.Equal("5/5", text("m_pageText"));
		Program.Run("click FishInfoUI.OnSellClick");
		Assert.Equal("4/4", text("m_pageText"));
		Assert.Equal(0, tank.GetFishRefIDCount(2, 0));
		Program.Run("click FishInfoUI.OnCloseClick");
		Program.Wait(6);
		// Find is passed false here, as elsewhere where the found object is expected to be
		// inactive.
		Assert.False(Program.Find("FishQuickInfoUI", false).gameObject.activeSelf);
	}

	[Fact]
	public void PlantGrowsFoodIsEditedAndSold()
	{
		TankUI tank = LoadGame(home => home.Tanks[0].CreatePlant(Mgr.RefPlantSpawners.Get(1)).m_pos = new Vector2(0, -350));
		PlantUI plant = tank.Plants.Single();
		Program.Wait(6);
		Assert.NotEmpty(plant.GetComponentsInChildren<FoodUI>());
		Program.Run("open BreederInfoUI");
		Program.Run("click BreederInfoUI.OnClickEditDecoration");
		foreach (string edit in new[] { "OnClickFlip", "OnClickScaleUp", "OnClickRotation", "OnClickZOrder" })
			Program.Run("click PlantUI." + edit);
		Program.Run("drag 400 300");	// the plant stands at screen (360, 290)
		Assert.Equal(3, plant.SpriteRenderer.sortingOrder);	// 10 while edited, one more wraps to the first
		Program.Run("click DecorationEditorUI.OnClickSaveDecoration");
		Plant p = plant.Plant;
		Assert.True(p.m_flip);
		Assert.Equal(0.1f, p.m_scale, 3);
		Assert.Equal(90f, p.m_angle);
		// Dragging from the plant's screen x 360 to 400 moves it 40 units, since screen x is local
		// x + 360 on the 720-wide screen.
		Assert.Equal(40f, p.m_pos.x, 1);
		Program.Run("click BreederInfoUI.OnCloseClick");
		Program.Run("click TankUI.OnShowPlantInfo");
		Program.Run("click DecorationQuickInfoUI.OnClick");
		Program.Run("click PlantInfoUI.OnSellClick");
		// Selling the plant pays 1 gold and empties the tank's plant list.
		Assert.Equal(300000 + 1, Int(tank.Gold));
		Assert.Empty(tank.Tank.Plants);
	}

	[Fact]
	public void BannerShowsAroundTheGachaAndAnInterstitialGivesAnotherPull()
	{
		TankUI tank = LoadGame();
		// The banner state is read from the private m_bannerView through Scenes.Get.
		Func<bool> banner = () => ((GoogleMobileAds.Api.BannerView)Scenes.Get(tank.GoogleAdsManager, "m_bannerView")).IsShown;
		Program.Run("open GachaMachineUI");
		Assert.True(banner());
		Program.Run("click GachaMachineUI.OnClick");
		Program.Wait(3);
		Program.Run("click GachaMachineUI.OnClickAgain");
		// One OnClickAgain through the interstitial leaves m_againCount at 0, and the banner stays
		// shown until the machine is closed.
		Assert.Equal(0, (int)Scenes.Get(Program.Find("GachaMachineUI"), "m_againCount"));
		Assert.True(banner());
		Program.Run("close GachaMachineUI");
		Assert.False(banner());
	}
}
