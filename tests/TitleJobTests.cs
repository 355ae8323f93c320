// Jobs 1-5, 28, 29, 31: the title scene, signing in, the back key, save and load, account actions, languages.
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the title scene and the account flows: a fresh launch, guest play, sign-in with Google or
/// FenvoVo and loading the server's Home back, the back key, saving on pause, breeder info actions
/// and Korean text. Title reloads the "start" scene and runs one frame, so TitleUI exists before a
/// test clicks; private fields are read through Scenes.Get. Tests that change global state, such as
/// the quit request, the system language and logins, put it back in finally blocks or log out at
/// the end.
/// </summary>
public class TitleJobTests
{
	// the "start" scene anew, as on launching the app
	static Component Title()
	{
		Game.Start();
		Application.LoadLevel("start");
		// One frame lets the scene's objects start, so Program.Find can see TitleUI.
		Application.RunFrame();
		return Program.Find("TitleUI");
	}

	static bool Active(object owner, string field)
	{
		return ((Component)Scenes.Get(owner, field)).gameObject.activeInHierarchy;
	}

	// sign in, earn gold, go to the background (saved on the server), sign in again: the server's Home
	static void SignInTwice(string click)
	{
		Title();
		Program.Run("click TitleUI." + click);
		Program.Wait(1);
		TankUI tank = GameMgr.Instance.TankUI;
		Assert.False(GameMgr.Instance.IsGuestMode);
		Assert.NotNull(ThirdParty.JCGSSDKMgr.Instance.AccessToken);
		tank.Home.Gold = 4321;
		// Pausing saves to the server. The second sign-in must build a new TankUI whose Home
		// brings back the 4321 gold.
		tank.gameObject.SendMessage("OnApplicationPause", true);
		Title();
		Program.Run("click TitleUI." + click);
		Program.Wait(1);
		Assert.NotSame(tank, GameMgr.Instance.TankUI);
		Assert.Equal("4321", GameMgr.Instance.TankUI.Home.Gold.ToString());
	}

	[Fact]
	public void StartPlaysIntroLogoThenShowsBackground()
	{
		Component title = Title();
		Program.Wait(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active(title, "m_backImagePort"));
		foreach (StartScene.GachaFish fish in title.GetComponentsInChildren<StartScene.GachaFish>())
			Assert.NotNull(((Image)Scenes.Get(fish, "m_fishImage")).sprite);
		// Loading the title twice must not duplicate the SDK managers.
		Title();	// the title again: its managers stay one each
		Program.Wait(0.1f);
		Assert.Single(Resources.FindObjectsOfTypeAll(typeof(FenvoVo.FenvoVoSDKMgr)));
		Assert.Single(Resources.FindObjectsOfTypeAll(typeof(ThirdParty.JCGSSDKMgr)));
	}

	[Fact]
	public void PlayAsGuestWithoutSaveStartsNewHome()
	{
		TankUI tank = Game.NewGuestGame();
		Assert.True(GameMgr.Instance.IsGuestMode);
		Assert.True(tank.gameObject.activeInHierarchy);
		Assert.Single(tank.Home.Tanks);
		Assert.Equal("0", tank.Home.Gold.ToString());
	}

	[Fact]
	public void PlayWithGoogleLoadsServerHome()
	{
		SignInTwice("OnClickPlayAsGoogle");

		// the server keeps no game for the account (it is in Google saved games), and those fail to open: the title stays
		JCGS.JCGSServer.Register();
		ThirdParty.JCGSSDKMgr.Instance.Logout();
		Component title = Title();
		Program.Run("click TitleUI.OnClickPlayAsGoogle");
		// Signing out right after the click makes the sign-in fail, so the same TitleUI must
		// remain with its loading indicator hidden.
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		Program.Wait(1);
		Assert.Same(title, Program.Find("TitleUI"));
		Assert.False(((GameObject)Scenes.Get(title, "m_loading")).activeSelf);
		ThirdParty.JCGSSDKMgr.Instance.Logout();
	}

	[Fact]
	public void PlayWithFenvoVoLoadsServerHome()
	{
		SignInTwice("OnClickPlayAsFenvoVo");
		Assert.True(FenvoVo.FenvoVoSDKMgr.Instance.IsLogin());
	}

	[Fact]
	public void BackKeyClosesNewestOrAsksThenSavesAndQuits()
	{
		Component title = Title();
		// On the title, the first Escape shows the exit box and the second hides it.
		Program.Run("key Escape");
		Assert.True(Active(title, "m_exitInfoUI"));
		Program.Run("key Escape");
		Assert.False(Active(title, "m_exitInfoUI"));

		TankUI tank = Game.NewGuestGame();
		tank.Home.Gold = 55;
		Program.Run("open BreederInfoUI");
		// In game, Escape closes the newest window first. The next Escape asks to quit, and Yes
		// saves the Home under "myfish.txt" in PlayerPrefs.
		Program.Run("key Escape");
		Assert.False(Program.Find("BreederInfoUI", false).gameObject.activeSelf);
		Program.Run("key Escape");
		try
		{
			Program.Run("click YesNoBoxWindowUI.OnClickYes");
			Program.Wait(0.1f);
			Assert.True(Application.isQuitRequested);
			Assert.Equal("55", SYVIRIO.SaveLoad.LoadWithJsonFormatterFromPlayerPrefs<Home>("myfish.txt").Gold.ToString());
		}
		finally
		{
			typeof(Application).GetProperty("isQuitRequested").SetValue(null, false);	// the other tests go on
		}
	}

	[Fact]
	public void SaveOnPauseLoadsBackAsGuest()
	{
		TankUI tank = Game.NewGuestGame();
		tank.Home.Gold = 777;
		tank.gameObject.SendMessage("OnApplicationPause", true);
		// PlayerPrefs are kept in PlayerPrefs.json under persistentDataPath, so the save key shows
		// up in that file.
		Assert.Contains("myfish.txt", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
		Title();
		Program.Run("click TitleUI.OnClickPlayAsGuest");
		Program.Wait(1);
		Assert.NotSame(tank, GameMgr.Instance.TankUI);
		Assert.Equal("777", GameMgr.Instance.TankUI.Home.Gold.ToString());
	}

	[Fact]
	public void BreederInfoPictureCreditsAndGoogleLink()
	{
		ThirdParty.GoogleAPIMgr.Instance.Logout();
		Game.NewGuestGame();
		Program.Run("open BreederInfoUI");
		Program.Run("click BreederInfoUI.OnClickPicture");
		// The picture is taken at the full screen width.
		Assert.Equal(Screen.width, ((Image)Scenes.Get(Program.Find("PictureUI"), "m_image")).sprite.texture.width);
		Program.Run("click BreederInfoUI.OnClickCredit");
		Program.Find("CreditInfoUI");
		Program.Run("click BreederInfoUI.OnClickLoginWithGoogle");
		Program.Wait(0.5f);
		Assert.False(GameMgr.Instance.IsGuestMode);
		Assert.NotNull(ThirdParty.JCGSSDKMgr.Instance.AccessToken);
		// Confirming the box logs out: the title returns, the token is cleared and Google is no
		// longer signed in.
		Program.Run("click OkBoxWindowUI.OnClickOk");	// a linked account with data: log out, sign in again
		Program.Wait(0.1f);
		Program.Find("TitleUI");
		Assert.Null(ThirdParty.JCGSSDKMgr.Instance.AccessToken);
		Assert.False(ThirdParty.GoogleAPIMgr.Instance.IsLogin);
	}

	[Fact]
	public void KoreanDeviceGetsKoreanStrings()
	{
		// Set before Title so the title image and strings are chosen in Korean; the finally block
		// restores English for the other tests.
		Application.systemLanguage = SystemLanguage.Korean;
		try
		{
			Component title = Title();
			Assert.Same(Scenes.Get(title, "m_koTitleTextImage"), ((Image)Scenes.Get(title, "m_titleTextImage")).sprite);
			Game.NewGuestGame();
			Program.Run("click PrologueUI.OnClick");
			Assert.Equal("나만의 어항에 오신 걸 환영해요, 브리더님!", ((Text)Scenes.Get(Program.Find("SpeechBox"), "m_text")).text);
			Program.Run("open BreederInfoUI");
			Assert.Equal("사진 찍기", ((Text)Scenes.Get(Program.Find("BreederInfoUI"), "m_pictureText")).text);
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
	}
}
