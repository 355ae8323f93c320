// The rules, branches and error paths the jobs rest on.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using FenvoVo;
using Newtonsoft.Json;
using SYVIRIO;
using ThirdParty;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using Cond = GameMgr.AchievementConditionType;

/// <summary>
/// Checks game rules directly on the objects a fresh guest game builds, pressing a UI button only
/// where an achievement is claimed. The tests cover lab subjects leveling and completing,
/// achievements paying breeder fame, food regeneration, the Internet mall's unlock and reward flow,
/// and JSON round trips of mall contents and big integers. They also cover save and load with and
/// without LZMA, the reference tables, and server and SDK failures reaching their callbacks. The
/// server and SDK tests put the hosts, the token and the login state back at the end, so later
/// tests do not inherit a failure.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Builds a reference mall condition. refSpawnerId stays 0 for condition types that name no
	/// fish. CollectFish uses it as the fish spawner id, as the JSON test shows:
	/// C(Cond.CollectFish, 3, 1) comes back as id 1 and count 3.
	/// </summary>
	static RefInternetMall.Condition C(Cond type, int toCount, int refSpawnerId = 0)
	{
		return new RefInternetMall.Condition { type = type, toCount = toCount, refSpawnerId = refSpawnerId };
	}

	// a coroutine as the game runs it: on a live MonoBehaviour, over frames
	static void Run(IEnumerator routine)
	{
		// Waits a fixed 0.1 seconds after starting the coroutine, so each routine passed here must
		// reach its callback within that time, or the asserts read the values set before.
		JCGSSDKMgr.Instance.StartCoroutine(routine);
		Program.Wait(0.1f);
	}

	[Fact]
	public void LabSubjectsLevelUpAndComplete()
	{
		TankUI tank = Game.NewGuestGame();
		FoodLab food = tank.FoodLab;	// subjects 1-4 of RefFoodLab: maxXP 10, maxLevel 1
		// 4 XP of 10 leaves subject 3 at level 0, where its max food is 70.
		food.IncSubjectXP(3, 4);
		Assert.Equal(0, food.GetSubject(3).Level);
		Assert.Equal(70, food.GetMaxFood(3));
		food.IncSubjectXP(3, 6);	// max XP reached at the max level: completed, XP kept at max XP
		FoodLabSubject s3 = food.GetSubject(3);
		Assert.Equal(new[] { 1, 10 }, new[] { s3.Level, s3.XP });
		Assert.True(s3.IsDone);
		Assert.Same(s3, food.CompletedLabSubjects[3]);
		Assert.False(food.LabSubjects.ContainsKey(3));
		// Completion raises subject 3's max food from 70 to 150, even though the subject has left
		// LabSubjects for CompletedLabSubjects.
		Assert.Equal(150, food.GetMaxFood(3));

		food.IncSubjectXP(4, 25);	// stops at the max level; XP left over completes the subject, clamped to max XP
		FoodLabSubject s4 = food.GetSubject(4);
		Assert.Equal(new[] { 1, 10 }, new[] { s4.Level, s4.XP });
		Assert.False(food.LabSubjects.ContainsKey(4));
		Assert.Same(s4, food.CompletedLabSubjects[4]);
		Assert.Equal(11, food.GetGenCount(4));

		FishHeartLab fish = tank.FishLab;	// subjects come with their first XP: maxXP 100
		fish.IncSubjectXP(2, 50);
		// 50 of a max XP of 100 gives a progress of 0.5.
		Assert.Equal(0.5f, fish.GetSubjectProgress(2));
		// 300 XP in all goes to a subject capped at 100: the stored XP is clamped to 100, while
		// GetSubjectTotalXP reports 200.
		fish.IncSubjectXP(2, 250);
		Assert.Equal(100, fish.CompletedLabSubjects[2].XP);
		Assert.Equal(200, fish.GetSubjectTotalXP(2));
	}

	[Fact]
	public void AchievementProgressAndClaim()
	{
		TankUI tank = Game.NewGuestGame();
		FishAdultAchievementMgr adults = tank.FishAdultAchievementMgr;	// 3 adults, then one more per claim
		// Spawner 1 gets one adult and spawner 2 gets three (1 + 2), reaching the 3 needed, so
		// HasDone turns true only with the third angel.
		adults.IncSubjectXP(1);
		Assert.False(adults.HasDone());
		adults.IncSubjectXP(2);
		adults.IncSubjectXP(2, 2);
		Assert.True(adults.HasDone());

		Program.Run("open BreederInfoUI");
		Program.Wait(0.5f);
		// Only the active content rows are taken, keyed by spawner id, so uis[1] is the guppy row
		// and uis[2] the angel row.
		var uis = Resources.FindObjectsOfTypeAll(typeof(FishAdultAchievementContentsUI)).Cast<FishAdultAchievementContentsUI>()
			.Where(x => x.gameObject.activeInHierarchy).ToDictionary(x => x.Achievement.RefSpawnerId);
		int fame = tank.BreederFame;
		uis[1].OnClickClaim();	// not done: nothing paid
		Assert.Equal(fame, tank.BreederFame);
		uis[2].OnClickClaim();	// angel (baseScore 2): (2 + 0) * 5 breeder fame
		Assert.Equal(fame + 10, tank.BreederFame);
		FishAdultAchievement angel = uis[2].Achievement;
		// After the claim the angel's XP resets to 0, one completion is counted and the target
		// rises from 3 to 4, so HasDone is false again.
		Assert.Equal(new[] { 0, 1, 4 }, new[] { angel.XP, angel.TotalCompletedCount, angel.GetMaxXP() });
		Assert.False(adults.HasDone());
		Program.Run("close BreederInfoUI");
	}

	[Fact]
	public void FoodRegeneratesEachMinuteUpToMaxFood()
	{
		TankUI tank = Game.NewGuestGame();
		FoodRecharger recharger = tank.FoodRecharger;
		recharger.Food = 1000;
		// The setter clamps: 1000 becomes the max food of 50, and -1 becomes 0.
		Assert.Equal(50, recharger.Food);
		recharger.Food = -1;
		Assert.Equal(0, recharger.Food);

		tank.FoodLab.IncSubjectXP(4, 2);	// 3 foods a minute
		recharger.Food = 10;
		// Waits until one second before the next generation tick, so food must still be 10. The
		// two seconds after cross the tick and add 3, giving 13.
		Program.Wait(recharger.FoodGenTime - recharger.ElapsedTime - 1);
		Assert.Equal(10, recharger.Food);
		Program.Wait(2);
		Assert.Equal(13, recharger.Food);
		recharger.Food = 49;
		// A full period starting from 49 adds 3 but stops at the max: 50.
		Program.Wait(recharger.FoodGenTime);
		Assert.Equal(50, recharger.Food);
	}

	[Fact]
	public void InternetMallConditionsAndRewards()
	{
		TankUI tank = Game.NewGuestGame();
		InternetParcelMall parcel = tank.InternetMallMgr.ParcelMall;
		tank.FishAdultAchievementMgr.IncSubjectXP(1);	// a grown guppy opens the angel offer
		parcel.Refresh();
		// After the refresh there are two offers: the free guppy at index 0 and the angel at index
		// 1.
		Assert.Equal(2, parcel.Achievements.Count);
		MallContents angel = parcel.Achievements[1];	// unlock: breeder fame 2*2*30; then 3 adult guppies
		// 2*2*30 is 120 fame, so 119 is one short. The guppy offer is done and opens the parcel
		// mall, yet the angel stays locked and not done.
		tank.BreederFame = 119;
		tank.InternetMallMgr.Check();
		Assert.True(parcel.Achievements[0].IsDone);
		Assert.True(tank.CanParcelMall);
		Assert.True(angel.Lock);
		Assert.False(angel.IsDone);
		tank.BreederFame = 120;
		parcel.Check();
		Assert.True(angel.IsDone);
		// Unlock clears IsDone, and the next Refresh shows the angel unlocked.
		parcel.Unlock(angel);
		Assert.False(angel.IsDone);
		parcel.Refresh();
		Assert.False(parcel.Achievements[1].Lock);

		parcel.GiveReward(parcel.Achievements[0]);	// a free guppy through the fish bowl
		// The reward adds one fish of spawner 1 and counts one capsule in the fish bowl.
		Assert.Equal(1, tank.Fishes.Single().RefFishSpawner.id);
		Assert.Equal(1, tank.FishBowl.GachaCapsuleCount);

		var deal = new MallContents();
		// With no unlock conditions, only the coin and heart conditions gate this deal.
		deal.SetRefAchievement(new RefInternetMall.Condition[0], new[] { C(Cond.Coin, 100), C(Cond.Heart, 50) },
			new MallContents.RewardForBreederFame(7), GameMgr.MallType.BlackMall);
		InternetMall black = tank.InternetMallMgr.BlackMall;
		black.Achievements.Add(deal);
		tank.Gold = 100;
		tank.HeartXP = 49;
		// 100 gold meets the coin condition, but 49 hearts is one short of 50, so the deal stays
		// not done until hearts reach 50.
		black.Check();
		Assert.False(deal.IsDone);
		tank.HeartXP = 50;
		black.Check();
		Assert.True(deal.IsDone);
		black.GiveReward(deal);	// pays the coins and hearts
		// Gold 100 - 100 = 0, hearts 50 - 50 = 0, and fame 120 + 7 = 127, with the 120 left from
		// the parcel steps above.
		Assert.Equal("0 0 127", tank.Gold + " " + tank.HeartXP + " " + tank.BreederFame);
		Assert.False(deal.IsDone);
	}

	[Fact]
	public void MallContentsJsonKeepsConditionAndRewardTypes()
	{
		var mall = new MallContents();
		mall.SetRefAchievement(new[] { C(Cond.BreederFame, 120) }, new[] { C(Cond.CollectFish, 3, 1), C(Cond.Coin, 100), C(Cond.Heart, 50) },
			new MallContents.RewardForFish(2, 2), GameMgr.MallType.ParcelMall);
		// A Newtonsoft JSON round trip must bring back each condition and reward as its own
		// subclass with its fields, not only the base types.
		MallContents back = JsonConvert.DeserializeObject<MallContents>(JsonConvert.SerializeObject(mall));
		Assert.Equal(120, Assert.IsType<MallContents.BreederFameCondition>(back.UnlockConditions.Single()).m_breederFame);
		var collect = Assert.IsType<MallContents.CollectFishCondition>(back.Conditions[0]);
		Assert.Equal(new[] { 1, 3 }, new[] { collect.m_refFishSpawnerId, collect.m_toCollectCount });
		Assert.Equal(100, Assert.IsType<MallContents.CoinCondition>(back.Conditions[1]).m_coin);
		Assert.Equal(50, Assert.IsType<MallContents.HeartCondition>(back.Conditions[2]).m_heart);
		var fish = Assert.IsType<MallContents.RewardForFish>(back.RewardFor);
		Assert.Equal(new[] { 2, 2 }, new[] { fish.m_rewardCount, fish.RefFishSpawner.id });
		Assert.Equal(GameMgr.MallType.ParcelMall, back.MallType);

		var plant = Assert.IsType<MallContents.RewardForDecoration>(JsonConvert.DeserializeObject<MallContents.Reward>(
			JsonConvert.SerializeObject(new MallContents.RewardForDecoration(1, 2))));
		// The decoration reward rebuilds its plant reference from the ids, giving the sprite path
		// "coral".
		Assert.Equal("coral", plant.RefPlantSpawner.spritePath);
		Assert.Equal(5, Assert.IsType<MallContents.RewardForCoin>(JsonConvert.DeserializeObject<MallContents.Reward>(
			JsonConvert.SerializeObject(new MallContents.RewardForCoin(5)))).m_rewardCount);
		Assert.Equal(3, Assert.IsType<MallContents.RewardForBreederFame>(JsonConvert.DeserializeObject<MallContents.Reward>(
			JsonConvert.SerializeObject(new MallContents.RewardForBreederFame(3)))).m_rewardCount);
	}

	[Fact]
	public void BigIntegerArithmeticAndNumericUnits()
	{
		BigInteger million = 1000000;
		BigInteger trillion = million * million;
		// A million squared has 13 digits, past the range of int, and prints in full.
		Assert.Equal("1000000000000", trillion.ToString());
		Assert.Equal("999999999999", (trillion - 1).ToString());
		Assert.True(trillion > million && -million < 0 && million + 0 >= million);
		Assert.Equal(BigInteger.Pow(10, 12).ToString(), trillion.ToString());
		Assert.Equal(0.25f, BigInteger.Ratio(1, 4));
		// Ratio(0, 0) gives 1 rather than dividing by zero.
		Assert.Equal(1f, BigInteger.Ratio(0, 0));
		// Units keep up to three significant digits ("1.23K") and the sign, and 10^15 shows as
		// 1000T rather than a larger unit.
		Assert.Equal(new[] { "999", "1K", "1.23K", "-2.5K", "1.5M", "1000T" },
			new BigInteger[] { 999, 1000, 1234, -2500, 1500000, BigInteger.Pow(10, 15) }.Select(x => BigInteger.WithNumericUnit(x)));
		string json = JsonConvert.SerializeObject(BigInteger.Pow(10, 20));
		// The value is written as a JSON string of digits, so a number past 64 bits survives the
		// round trip unchanged.
		Assert.Equal("\"100000000000000000000\"", json);
		Assert.Equal(json, JsonConvert.SerializeObject(JsonConvert.DeserializeObject<BigInteger>(json)));
	}

	[Fact]
	public void SaveLoadWithAndWithoutLzma()
	{
		Game.Start();
		var home = new Home();
		home.Gold = BigInteger.Pow(10, 20);
		home.FishAdultAchievementMgr.IncSubjectXP(2, 3);
		string file = Path.GetTempFileName();
		// Each pass saves the same Home to the same temp file, overwriting the previous pass.
		foreach (bool lzma in new[] { false, true })
		{
			SaveLoad.SaveWithJsonFormatter(file, home, lzma);
			// Plain JSON starts with "{"; the LZMA output does not.
			Assert.Equal(!lzma, File.ReadAllText(file).StartsWith("{"));
			Home back = SaveLoad.LoadWithJsonFormatter<Home>(file, lzma);
			Assert.Equal(home.Gold.ToString(), back.Gold.ToString());
			Assert.Equal(3, back.FishAdultAchievementMgr.GetSubjectXP(2));
		}
		File.Delete(file);
		// Loading a missing file gives null instead of throwing.
		Assert.Null(SaveLoad.LoadWithJsonFormatter<Home>(file, true));

		SaveLoad.SaveWithJsonFormatterToPlayerPrefs("rules.home", home);
		Assert.Equal(home.Gold.ToString(), SaveLoad.LoadWithJsonFormatterFromPlayerPrefs<Home>("rules.home").Gold.ToString());
		SaveLoad.DeleteFromPlayerPrefs("rules.home");
		// Once deleted, the key loads as null.
		Assert.Null(SaveLoad.LoadWithJsonFormatterFromPlayerPrefs<Home>("rules.home"));
	}

	[Fact]
	public void RefTablesLoadRecordsById()
	{
		RefTable<RefFishSpawner> fish = GameMgr.Instance.RefFishSpawners;
		// Spawners are keyed by ids 1 to 3, and Get on an absent id returns null.
		Assert.Equal(new[] { 1, 2, 3 }, fish.Records.Keys.OrderBy(x => x));
		RefFishSpawner angel = fish.Get(2);
		Assert.Equal("angel", angel.spritePath);
		Assert.Equal(15, angel.size[1]);
		Assert.Null(fish.Get(4));
		Assert.Equal(2, GameMgr.Instance.RefFoodLab.Get(3).coinPer);
	}

	[Fact]
	public void GameServerErrorsReachTheCallbacks()
	{
		Game.Start();
		JCGSSDKMgr server = JCGSSDKMgr.Instance;
		server.AccessToken = "unknown";	// an access token the server never gave
		// 0 marks a callback that never ran.
		int link = 0, has = 0, load = 0;
		Run(server.CoLinkSNS(SNSType.FenvoVo, "token", x => link = x));
		// The link callback gets a nonzero code, and the token stays unchanged.
		Assert.NotEqual(0, link);
		Assert.Equal("unknown", server.AccessToken);
		Run(server.CoHasGameDataForFenvoVo(x => has = x));
		// load keeps the code only when no data came back; otherwise it is 0.
		Run(server.CoLoadGameDataForFenvoVo((x, data) => load = data == null ? x : 0));
		Assert.True(has > 0 && load > 0);

		// A handler that answers every request to both game server hosts with status 500 and no
		// body.
		StandInServer down = (string path, Dictionary<string, string> form, byte[] body, out byte[] response) => { response = null; return 500; };
		UnityWebRequest.RegisterHost("gs.fenvovo.com", down);
		UnityWebRequest.RegisterHost("gsdev.fenvovo.com", down);
		try
		{
			int buy = 0;
			var products = new Dictionary<string, FenvoVoGetSubscribedProducts.ProductInv>();
			Run(server.CoLinkSNS(SNSType.FenvoVo, "token", x => link = x));
			Run(server.CoHasGameDataForFenvoVo(x => has = x));
			Run(server.CoLoadGameDataForFenvoVo((x, data) => load = data == null ? x : 0));
			Run(server.CoBuyItemForFenvoVo("snail", "invoice", (x, sku) => buy = sku == null ? x : 0));
			Run(server.CoGetSubscribedProductsForFenvoVo(x => products = x));
			bool saved = true;
			Run(server.CoSaveGameDataForFenvoVo(new Home(), x => saved = x));
			// With the hosts failing, link, has and load report -1, the purchase reports 100, the
			// product list is null and the save is false; the token still stays.
			Assert.Equal(new[] { -1, -1, -1, 100 }, new[] { link, has, load, buy });
			Assert.Null(products);
			Assert.False(saved);
			Assert.Equal("unknown", server.AccessToken);
		}
		finally
		{
			// Runs even when an assert above fails: JCGSServer.Register is called again and the
			// token cleared for the tests that follow.
			JCGS.JCGSServer.Register();
			server.AccessToken = null;
		}
	}

	[Fact]
	public void FenvoVoFailuresReachTheCallbacks()
	{
		Game.Start();
		FenvoVoSDKMgr sdk = FenvoVoSDKMgr.Instance;
		// Remembers the login state so the test logs out only a session it made itself.
		bool wasLogin = sdk.IsLogin();
		// The flags start null so an assert can tell a false answer from no answer at all.
		bool? login = null, purchase = null, products = null;
		string token = "none";
		sdk.OpenLoginWebView((b, t) => { login = b; token = t; });
		sdk.gameObject.SendMessage("AuthMessage", "{\"id\":3}");	// the web view's AuthFailure comes first
		Program.Wait(0.1f);
		Assert.False(login);
		Assert.Null(token);

		sdk.OpenPurchaseProductBeginWebView("snail", (b, invoice) => purchase = b);	// billing answers unpaid
		Program.Wait(0.1f);
		Assert.False(purchase);

		// The second purchase and the product query are both pending when the single
		// PurchaseMessage with id 3 arrives. That one message must fail both callbacks and raise
		// OnAuthFailure.
		bool authFailure = false;
		sdk.OnAuthFailure = () => authFailure = true;
		purchase = null;
		sdk.OpenPurchaseProductBeginWebView("snail", (b, invoice) => purchase = b);
		sdk.GetProducts((b, list) => products = b);
		sdk.gameObject.SendMessage("PurchaseMessage", "{\"id\":3}");	// a lapsed login fails both
		Program.Wait(0.1f);
		Assert.Equal(new bool?[] { false, false }, new[] { purchase, products });
		Assert.True(authFailure);
		// Cleared so later tests do not call into this test's flag.
		sdk.OnAuthFailure = null;
		if (!wasLogin)
			sdk.Logout();
	}
}
