/*
 * Runs the game against a GameServer serving files from an upload folder, then checks what reaches
 * it: registration, analytics requests, uploaded progress and version downloads. Each test gets a
 * new server and new version files from the constructor. Boot starts a fresh store pointed at the
 * server through GAME_SERVER_URL. Request polls the recorded requests, since analytics arrive on
 * other threads, and Data decodes an event's payload so its JSON can be checked.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The game against the stand-in game server and analytics collector, started for each test on the analytics proxy's
/// port (so the collector is reached through http_proxy) and stopped after it, with GAME_SERVER_URL put back.
/// </summary>
public class ServerTests : IDisposable
{
	readonly string upload = Path.Combine(TestEnv.Root, "upload");
	GameServer server;

	public ServerTests()
	{
		Directory.CreateDirectory(upload);
		// The server offers balance and price versions of 0 and localization version 2, together
		// with an English.txt fetched when the stored localization version is lower.
		File.WriteAllText(Path.Combine(upload, "version.txt"), "balanceVersion = 0\npriceVersion = 0\nlocalizationVersion = 2\n");
		File.WriteAllText(Path.Combine(upload, "English.txt"), "LevelNum = Stage\n");
		server = new GameServer(upload, TestEnv.ProxyPort);
	}

	public void Dispose()
	{
		server.Stop();
		// Points GAME_SERVER_URL away from the stopped server, so later launches reach no server.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://localhost:1");
	}

	/// <summary>A first launch against the server, on a fresh store prepared by the given call; run to the main menu.</summary>
	void Boot(Action store = null)
	{
		TestEnv.Fresh();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		// The store callback runs after Fresh and before start-up, so whatever it writes is what
		// the game reads on launch.
		if (store != null) store();
		Player.Start();
		Player.Wait(9);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	/// <summary>The recorded request holding this text, waited for (analytics are sent on threads of their own).</summary>
	string Request(string part)
	{
		// Up to 100 tries 50 ms apart, about five seconds in all, before failing with every
		// recorded request listed.
		for (int i = 0; i < 100; i++)
		{
			string found = server.Records.FirstOrDefault(r => r.Contains(part));
			if (found != null) return found;
			Thread.Sleep(50);
		}
		throw new Xunit.Sdk.XunitException("no request with " + part + " in:\n" + string.Join("\n", server.Records));
	}

	[Fact]
	public void FirstLaunchRegistersAndTellsTheCollectorOfTheInstallAndTheStart()
	{
		Boot();
		string uid = PlayerPrefsX.GetString("uid");
		// Registration yields a 32-character uid that is both saved in prefs and used by Client.
		Assert.Equal(32, uid.Length);
		Assert.Equal(uid, Client.UID);
		Assert.Contains("/api/v1/" + Kontagent.api_keyOther + "/apa/?s=" + uid + "&ts=", Request("/apa/?s=" + uid));
		Assert.EndsWith("&v_maj=" + OptionsWindow.version, Request("/cpu/?s=" + uid + "&ts="));
	}

	[Fact]
	public void RaisedVersionsAreStoredAndFetchedLowerOnesIgnoredAndVersionZeroReadsResources()
	{
		var culture = CultureInfo.CurrentCulture;
		// A culture with a decimal comma checks that prices such as 0.99 parse the same in any
		// culture; the old culture is restored even if Boot fails.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Boot(); } finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(2, PlayerPrefsX.GetInt("localizationVersion", 0));
		Assert.Equal("LevelNum = Stage\n", File.ReadAllText(Path.Combine(TestEnv.PersistentPath, "English.txt")));
		Assert.Equal(19, GlobalDataKeeper.buyableItems.Count);
		Assert.Equal(0.99f, GlobalDataKeeper.buyableItems.Single(i => i.count == 100).price);
		Assert.Equal(Resources.LoadAll("LevelsXML").Length, GlobalDataKeeper.totalLevel);

		// A stored bundle version whose download fails (the server has no bundles) reads the bundled data.
		Boot(() => { PlayerPrefsX.SetInt("balanceVersion", 1); PlayerPrefsX.SetInt("priceVersion", 1); });
		Assert.Equal(19, GlobalDataKeeper.buyableItems.Count);
		Assert.Equal(Resources.LoadAll("LevelsXML").Length, GlobalDataKeeper.totalLevel);

		// A stored localization version of 5 is above the server's 2, so it is kept and no
		// English.txt is downloaded.
		Boot(() => PlayerPrefsX.SetInt("localizationVersion", 5));
		Assert.Equal(5, PlayerPrefsX.GetInt("localizationVersion", 0));
		Assert.False(File.Exists(Path.Combine(TestEnv.PersistentPath, "English.txt")));
	}

	[Fact]
	public void ProgressUploadedOnTheWayToTheMapComesBackOnAFreshStore()
	{
		Boot();
		string uid = Client.UID;
		GlobalDataKeeper.runtime.levelStatus[1] = 3;
		GlobalDataKeeper.runtime.hightScore[1] = 1500;
		GlobalDataKeeper.runtime.countBosts[2] = 7;
		// Progress is set by hand before going to the map. Tapping Play uploads it, which shows in
		// the server's user data as lvl1 with stars and score and as bost2 with the stock.
		Player.Pause(true);
		GlobalDataKeeper.openedLevel = 2;
		Player.Tap("btnPlay");
		Player.Wait(0.1f);
		Assert.Equal("LevelSelect", AnimatedPreloader.levelToload);
		Assert.Contains("\"lvl1\":\"3,1500\"", server.UserData(uid));
		Assert.Contains("\"bost2\":\"7\"", server.UserData(uid));

		TestEnv.Fresh();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		PlayerPrefsX.SetString("uid", uid);
		Player.Start();
		Player.Wait(5);
		// The store is fresh but keeps the uid. Progress stays empty until LoadData runs, and no
		// second registration takes place.
		Assert.Equal(0, GlobalDataKeeper.runtime.levelStatus[1]);
		Client.runtime.StartCoroutine(Client.runtime.LoadData());
		Player.Wait(4);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Single(server.Records, r => r.EndsWith("/index.php/register"));
		Assert.Equal(3, GlobalDataKeeper.runtime.levelStatus[1]);
		Assert.Equal(1500, GlobalDataKeeper.runtime.hightScore[1]);
		Assert.Equal(7, GlobalDataKeeper.runtime.countBosts[2]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnUploadWithNoUidYetRegistersFirst()
	{
		server.Stop();
		// With the server stopped during start-up, registration fails and the uid stays empty. A
		// server on the same port then receives the upload, which registers first.
		Boot();
		Assert.Equal("", Client.UID);
		server = new GameServer(upload, TestEnv.ProxyPort);
		Player.Pause(true);
		GlobalDataKeeper.openedLevel = 2;
		Player.Tap("btnPlay");
		Player.Wait(0.1f);
		Assert.Contains("\"lvl1\":\"0,0\"", server.UserData(PlayerPrefsX.GetString("uid")));
	}

	/// <summary>The JSON in the Base64 data payload of a recorded analytics event.</summary>
	static string Data(string record)
	{
		// Takes the text after &data= up to the next space, URL-unescapes it, then Base64-decodes
		// it as ASCII.
		string data = record.Substring(record.IndexOf("&data=") + 6).Split(' ')[0];
		return Encoding.ASCII.GetString(Convert.FromBase64String(Uri.UnescapeDataString(data)));
	}

	[Fact]
	public void LevelBeginBoostUsedWinAndLossReachTheCollectorWithTheirData()
	{
		Boot();
		string uid = Client.UID;
		GlobalDataKeeper.curLevel = 1;
		GlobalDataKeeper.runtime.usedBost[(int)GlobalDataKeeper.BoostType.Fire_ball_bost] = true;
		AnimatedPreloader.LoadLevel("Game");
		Player.Wait(4);
		Assert.Contains("s=" + uid + "&n=1&", Request("st2=level_begin"));
		string used = Request("n=fire_boost_used&");
		Assert.Contains("st2=item_removed&st3=used", used);
		// The fire-ball boost marked used makes the level start send an item_removed event whose
		// payload carries Fire_ball_bost with 3.
		Assert.Contains("\"Fire_ball_bost\":3", Data(used));
		Player.Tap("btnOk");
		Player.Wait(1);
		// The GUI buttons FPS and then Win 3 star end the level with three stars, which sends both
		// a Complete and a Complete_3_star event.
		Player.Gui("FPS");
		Player.Gui("Win 3 star");
		Player.Wait(0.5f);
		Player.Tap("btnOk");
		Player.Wait(1);
		Assert.Contains("n=1&", Request("st3=Complete&"));
		string stars = Data(Request("st3=Complete_3_star"));
		Assert.Contains("\"s\":\"" + uid + "\"", stars);
		Assert.Contains("\"curent_stars\":3", stars);
		Assert.Contains("\"highest_level\":", stars);
		Assert.Contains("\"version\":\"" + OptionsWindow.version + "\"", stars);

		AnimatedPreloader.LoadLevel("Game");
		Player.Wait(4);
		Player.Tap("btnOk");
		// IncreaseBullet with 1 minus the current count leaves exactly one ball, so 10 balls means
		// an increase of -9. Aimed into the side gap, that ball loses the level.
		Launcher.runtime.IncreaseBullet(1 - Launcher.runtime.GetBulletCount());
		Player.Touch(500, 300, 1, -300, 0);
		Player.Touch(500, 300);
		Player.Wait(4);
		Assert.Contains("s=" + uid + "&n=1&", Request("st2=level_fail"));
		Assert.Contains("\"lives\":", Data(Request("st2=level_fail")));
		Assert.Contains("st3=lost", Request("n=life&"));
	}

	[Fact]
	public void GatePassedAndLivesBoughtReachTheCollector()
	{
		Boot();
		string uid = Client.UID;
		// Levels 1 to 14 with 2 stars each, then 3 stars on level 15, make 31 stars, enough for
		// the first star gate, which must report stargate_1_passed.
		for (int n = 1; n <= 15; n++) GlobalDataKeeper.runtime.levelStatus[n] = n < 15 ? 2 : 0;
		GlobalDataKeeper.curLevel = 15;
		GlobalDataKeeper.runtime.SetLevelStatusAndOpenNext(3);
		GlobalDataKeeper.lifeCount = 1;
		LevelSelect.autostartLevel = false;
		AnimatedPreloader.LoadLevel("LevelSelect");
		Player.Wait(8);
		Assert.Contains("s=" + uid + "&n=stargate_1_passed&", Request("st2=stargates"));
		Player.Tap("btnAddLife");
		Player.Wait(0.5f);
		Player.Tap("btnBuy");
		// Buying lives is reported as plus_five_lives, marked as premium currency spent before a
		// level.
		Assert.Contains("st2=premium_currency_spend&st3=pre_level", Request("s=" + uid + "&n=plus_five_lives&"));
	}
}
