// The tests' one helper: the example started once per process (PlayerPrefs in a fresh temp folder), and a new guest game.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
	static bool s_started;

	// the "start" scene with the stand-in servers and plug-in (Program.Start once)
	public static void Start()
	{
		if (s_started)
			return;
		s_started = true;
		Example.Program.Start(Directory.CreateTempSubdirectory("fishtests").FullName);
	}

	// no saved home, "play as guest": the game scene's TankUI on a new Home
	public static TankUI NewGuestGame()
	{
		Start();
		SYVIRIO.SaveLoad.DeleteFromPlayerPrefs("myfish.txt");
		Application.LoadLevel("start");
		Application.RunFrame();
		Example.Program.Run("click TitleUI.OnClickPlayAsGuest");
		Example.Program.Wait(1);
		return GameMgr.Instance.TankUI;
	}
}
