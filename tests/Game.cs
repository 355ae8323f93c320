// The tests' one helper: the example started once per process (PlayerPrefs in a fresh temp folder), and a new guest game.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share one started game, GameMgr and PlayerPrefs folder, hence the assembly-wide ban on
/// parallel runs.
/// </summary>
static class Game
{
	static bool s_started;

	// the "start" scene with the stand-in servers and plug-in (Program.Start once)
	public static void Start()
	{
		// Program.Start may run only once per process.
		if (s_started)
			return;
		s_started = true;
		Example.Program.Start(Directory.CreateTempSubdirectory("fishtests").FullName);
	}

	// the title again, a saved Home (tank 0 and what `setup` adds; null: no save) in PlayerPrefs, then "play as guest"
	public static TankUI Play(Action<Home> setup)
	{
		Start();
		Application.LoadLevel("start");	// the last game's menus close (and save) first
		Application.RunFrame();
		// Cleared first, so a null setup really loads with no save.
		SYVIRIO.SaveLoad.DeleteFromPlayerPrefs("myfish.txt");
		if (setup != null)
		{
			var home = new Home();
			// Tank 0 exists before setup, since the tests' setups reach it as home.Tanks[0].
			home.Tanks.Add(new Tank(0));
			setup(home);
			SYVIRIO.SaveLoad.SaveWithJsonFormatterToPlayerPrefs("myfish.txt", home);
		}
		// as in a fresh run: no pause count, and the rewarded-video singleton without the handlers of earlier
		// game scenes (GoogleAdsManager subscribes once per scene, and an old one's throws)
		Example.Scenes.Set(GameMgr.Instance, "pauseAll", 0);
		foreach (string e in new[] { "OnAdLoaded", "OnAdFailedToLoad", "OnAdOpening", "OnAdClosed", "OnAdLeavingApplication", "OnAdRewarded" })
			Example.Scenes.Set(GoogleMobileAds.Api.RewardBasedVideoAd.Instance, e, null);
		Example.Program.Run("click TitleUI.OnClickPlayAsGuest");
		Example.Program.Wait(1);
		return GameMgr.Instance.TankUI;
	}

	// no saved home, "play as guest": the game scene's TankUI on a new Home
	public static TankUI NewGuestGame()
	{
		return Play(null);
	}
}
