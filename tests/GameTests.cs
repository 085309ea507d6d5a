using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	const string VideoZone = "Ad Zone #1.";

	public GameTests()
	{
		// Clear destroys kept objects too, so an ad manager kept across levels by an earlier test
		// is gone, and Instance is emptied to match.
		Engine.Clear();
		Levels.AddLevels();
		XPBannerAds.Instance = null;
		typeof(XPBannerAds).GetField("interCalled", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		AdMobAndroid.InterstitialLoaded = false;
		AdMobAndroid.InterstitialsShown = RevMob.Fullscreens = RevMob.Sessions = ADCAdManager.VideosShown = 0;
		ADCAdManager.Downloaded.Clear();
		AudioController.Played.Clear();
		// SetInt rewrites the prefs file, so the counts are reset on disk as well as in memory.
		SetCount("Video", 0);
		SetCount("Fullscreen", 0);
	}

	/// <summary>
	/// One frame is enough for the level to be built at its end; its scripts wake only in the frame
	/// after.
	/// </summary>
	static void Load(string level)
	{
		Application.LoadLevel(level);
		Engine.Frame(0.1f);
	}

	// Level "2" leads into "Main"; two more frames start the round and wake its car.
	static GameManager StartGame()
	{
		Load("2");
		Engine.Run(0.3f);
		return GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	static int Count(string ad) { return PlayerPrefs.GetInt("NumOfTimes" + ad + "Called"); }

	static void SetCount(string ad, int count) { PlayerPrefs.SetInt("NumOfTimes" + ad + "Called", count); }

	static T Part<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	static int Logged(string text) { return Engine.Log.Count(l => l.Contains(text)); }

	/// <summary>
	/// Engine.Call also finds private methods, so SendMessage reaches these.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public int crumples, breaks;
		void Crumple() { crumples++; }
		void BreakGlass() { breaks++; }
	}

	[Fact]
	public void SplashLoadsLevel2AfterOneSecondAndLevel2LoadsMain()
	{
		Load("1");
		// Load ends at 0.1 s and Run(0.9f) at 1.0 s. Run(0.2f) then reaches 1.2 s, and the splash
		// is expected to give way to level 2 in between.
		Engine.Run(0.9f);
		Assert.NotNull(GameObject.Find("Splash"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("Splash"));
		Assert.NotNull(GameObject.Find("LoadMain"));
		Engine.Frame(0.1f);
		Assert.Null(GameObject.Find("LoadMain"));
		Assert.NotNull(GameObject.Find("GameManager"));
	}

	[Fact]
	public void LoadMainWithoutMainLevelLogsAndStays()
	{
		Engine.Clear();
		// Only level 2 is registered, so the request for Main is logged and level 2 stays.
		Engine.AddLevel("2", Levels.Ads);
		Load("2");
		Engine.Run(0.2f);
		Assert.Equal(1, Logged("'Main' (-1) couldn't be loaded"));
		Assert.NotNull(GameObject.Find("LoadMain"));
	}

	[Fact]
	public void RoundStartsFreshWithOneRandomCarAndThresholds()
	{
		bool[] picked = new bool[2];
		// Forty rounds: if both cars are equally likely, the chance of never seeing one of them is
		// 2 in 2^40.
		for (int round = 0; round < 40; round++)
		{
			GameManager.totalHits = 30;
			GameManager.gameOver = true;
			Load("Main");
			Engine.Frame(0.1f);
			GameManager game = Part<GameManager>("GameManager");
			Assert.False(GameManager.gameOver);
			Assert.Equal(0, GameManager.totalHits);
			Assert.False(game.smokeParticles.activeSelf);
			Assert.Single(game.cars, c => c.activeSelf);
			picked[game.cars[0].activeSelf ? 0 : 1] = true;
			Assert.InRange(GameManager.totalHitsForSmoke, 5, 9);
			Assert.InRange(GameManager.totalHitsForFire, 15, 19);
			Assert.InRange(GameManager.totalHitsForExp, 24, 29);
		}
		Assert.True(picked[0] && picked[1]);
	}

	[Fact]
	public void HitsCountPushFlattenBreakGlassAndPlaySounds()
	{
		StartGame();
		Target body = Part<Target>("Body"), wheel = Part<Target>("Wheel"), glass = Part<Target>("Glass"), mirror = Part<Target>("Mirror");
		Receiver bodyReceiver = body.gameObject.AddComponent<Receiver>(), paneReceiver = glass.glass.AddComponent<Receiver>();
		// Part returns the first active match, so wheel is one of the four wheels, and that one
		// wheel takes both wheel hits.
		foreach (Target part in new[] { body, body, wheel, wheel, glass, glass, mirror })
			part.Hit(10);
		Assert.Equal(2, body.hit);
		Assert.Equal(0, mirror.hit);
		Assert.Equal(6, GameManager.totalHits);
		Assert.Equal(120000, body.rigidbody.velocity.x);
		Assert.Equal(0, wheel.rigidbody.velocity.x);
		Assert.Equal(1, bodyReceiver.crumples);
		Assert.Equal(new Vector3(1, 0.5f, 0.5f), wheel.GetComponent<BoxCollider>().size);
		Assert.Equal(1, paneReceiver.breaks);
		// The second wheel hit plays nothing, as the wheels were built with playsSoundOnce. The
		// mirror, though not counted, still plays.
		Assert.Equal(new[] { "Body", "Body", "Wheel", "Glass", "Glass", "Mirror" }, AudioController.Played);
	}

	[Fact]
	public void BreakGlassHidesPaneOrItsGlassMaterial()
	{
		StartGame();
		Material[] materials = GameObject.Find("Windscreen").GetComponent<Renderer>().materials;
		// Both materials start at 1, so the test can show that only the second, glass material is
		// faded.
		materials[0].SetFloat("_AlphaPower", 1);
		materials[1].SetFloat("_AlphaPower", 1);
		Part<Target>("Glass").Hit(1);
		Assert.Equal(1, materials[0].GetFloat("_AlphaPower"));
		Assert.Equal(0, materials[1].GetFloat("_AlphaPower"));

		// A plain GlassBreak, unlike GlassBreakHideMaterial, is expected to hide the whole
		// renderer. The frame lets it wake first.
		GameObject pane = new GameObject("Pane");
		pane.AddComponent<Renderer>();
		pane.AddComponent<GlassBreak>();
		Engine.Frame(0.1f);
		pane.SendMessage("BreakGlass", SendMessageOptions.RequireReceiver);
		Assert.False(pane.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void CarGetsOneRandomColourOnItsColourMaterialOnly()
	{
		StartGame();
		Material[] materials = Part<Renderer>("Body").materials;
		Color colour = materials[0].GetColor("_Color");
		Assert.NotEqual(default(Color), colour);
		Assert.Equal(colour, materials[0].GetColor("_SpecColor"));
		Assert.Equal(default(Color), materials[1].GetColor("_Color"));
	}

	[Fact]
	public void DamageBuildsUpToExplosionAdAndGameOver()
	{
		GameManager game = StartGame();
		Target body = Part<Target>("Body");
		GameObject[] wheels = GameObject.FindGameObjectsWithTag("Wheels");
		// The <= test drives the count one past each threshold: with smoke at 7, eight hits. Two
		// frames then let the round react.
		while (GameManager.totalHits <= GameManager.totalHitsForSmoke)
			body.Hit(1);
		Engine.Run(0.2f);
		Assert.True(game.smokeParticles.activeSelf);
		Assert.False(game.fireParticles.activeSelf);
		while (GameManager.totalHits <= GameManager.totalHitsForFire)
			body.Hit(1);
		Engine.Run(0.2f);
		Assert.True(game.fireParticles.activeSelf);
		Assert.False(game.expParticles.activeSelf);
		while (GameManager.totalHits <= GameManager.totalHitsForExp)
			body.Hit(1);
		float pushed = body.rigidbody.velocity.magnitude;
		Engine.Run(0.2f);
		Assert.True(game.expParticles.activeSelf);
		Assert.True(game.audio.isPlaying);
		Assert.True(body.rigidbody.velocity.magnitude > pushed);
		// wheels was found while the active car stood, so it holds that car's four wheels.
		Assert.Equal(4, wheels.Length);
		Assert.All(wheels, w => Assert.True(!w.rigidbody.isKinematic && w.rigidbody.velocity.magnitude > 0));
		// Game over is expected between 2 s and 4 s after the blast, with the video count already
		// raised to 1.
		Engine.Run(2f);
		Assert.Equal(1, Count("Video"));
		Assert.False(GameManager.gameOver);
		Engine.Run(2f);
		Assert.True(GameManager.gameOver);
	}

	[Fact]
	public void PauseAndGameOverMenusLeadToNewRound()
	{
		StartGame();
		MSPFps player = Part<MSPFps>("Player");
		Assert.Empty(Engine.Buttons);
		player.MSPControl.PauseStatus = true;
		Engine.Frame(0.1f);
		Assert.Equal(new[] { "BACK", "NEW CAR" }, Engine.Buttons);
		Engine.Click("BACK");
		Engine.Frame(0.1f);
		Assert.False(player.MSPControl.PauseStatus);
		GameManager.gameOver = true;
		Engine.Frame(0.1f);
		Assert.Equal(new[] { "NEW CAR" }, Engine.Buttons);
		GameObject round = GameObject.Find("GameManager");
		Engine.Click("NEW CAR");
		Engine.Run(0.2f);
		Assert.False(GameManager.gameOver);
		Assert.NotSame(round, GameObject.Find("GameManager"));

		Part<Pause>("Player").Msp = null;
		GameManager.gameOver = true;
		Engine.Frame(0.1f);
		Assert.Empty(Engine.Buttons);
	}

	[Fact]
	public void FirstAdManagerStaysWithItsBannerAcrossLevels()
	{
		// Zero, to show that the ad manager is expected to put time back to 1.
		Time.timeScale = 0;
		StartGame();
		XPBannerAds ads = XPBannerAds.Instance;
		Assert.Same(ads, Part<XPBannerAds>("Ads"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(2, RevMob.Sessions);
		Assert.False(AdMobAndroid.BannerHidden);
		ads.AdmobShowBannerAd(false);
		Assert.True(AdMobAndroid.BannerHidden);
		// Loading level 2 again makes a second ad manager. The first is expected to stay the
		// instance, and no second banner is expected.
		StartGame();
		Assert.Same(ads, XPBannerAds.Instance);
		Assert.Equal(1, AdMobAndroid.BannersCreated);
	}

	[Fact]
	public void RunInterCountsThenPlaysReadyVideo()
	{
		StartGame();
		XPBannerAds.Instance.RunInter(true);
		Assert.Equal(1, Count("Video"));
		Assert.Equal(1, Count("Fullscreen"));
		// With a count of 3 and a video ready in VideoZone, the video is expected to play and the
		// count to reset.
		SetCount("Video", 3);
		ADCAdManager.Downloaded[VideoZone] = Tuple.Create("coins", 5);
		XPBannerAds.Instance.RunInter(true);
		Assert.Equal(1, ADCAdManager.VideosShown);
		Assert.Equal(0, Count("Video"));
		Assert.Equal(1, Count("Fullscreen"));
	}

	[Fact]
	public void RunInterFallsBackToInterstitialThatBlocksThenToRevMob()
	{
		StartGame();
		XPBannerAds ads = XPBannerAds.Instance;
		// Both counts are at 3 with no video ready, so the interstitial is expected within 2.1 s.
		// It should reset the fullscreen count but not the video count.
		SetCount("Video", 3);
		SetCount("Fullscreen", 3);
		ads.RunInter(true);
		Engine.Run(2.1f);
		Assert.Equal(3, Count("Video"));
		Assert.Equal(1, AdMobAndroid.InterstitialsShown);
		Assert.Equal(0, Count("Fullscreen"));
		ads.RunInter(true);
		Assert.Equal(0, Count("Fullscreen"));

		Engine.Run(30f);
		ads.admobAndroidIdInter = "";
		SetCount("Fullscreen", 3);
		int revMobShown = RevMob.Fullscreens;
		ads.RunInter(true);
		Engine.Run(4.1f);
		Assert.Equal(revMobShown + 1, RevMob.Fullscreens);
		Assert.Equal(0, Count("Fullscreen"));
	}

	[Fact]
	public void RepeatingInterstitialRunsOnceAndWaitsAfterShowing()
	{
		StartGame();
		XPBannerAds ads = XPBannerAds.Instance;
		ads.admobAndroidIdInter = "";
		Engine.Log.Clear();
		ads.RunInter(false);
		// Two calls are made, yet five tries in 3 s are expected, as from one repeating loop.
		ads.RunInter(false);
		Engine.Run(3f);
		Assert.Equal(5, Logged("trying inter"));
		ads.admobAndroidIdInter = "ADMOB_ANDROID_INTERSTITIAL_ID";
		Engine.Run(1f);
		Assert.Equal(1, AdMobAndroid.InterstitialsShown);
		// After a shown interstitial, no other is expected for the next 598 s, but one is expected
		// within the 3 s after.
		Engine.Run(598f);
		Assert.Equal(1, AdMobAndroid.InterstitialsShown);
		Engine.Run(3f);
		Assert.Equal(2, AdMobAndroid.InterstitialsShown);
	}

	[Fact]
	public void RevMobManagerShowsOnAboutOneStartInFourAndDropsItsSession()
	{
		// 400 managers make the one-in-four rate measurable: about 100 fullscreens, with 60 to 140
		// accepted.
		Engine.AddLevel("RevMob", () => { for (int i = 0; i < 400; i++) new GameObject("RevMob").AddComponent<AdManagerRevMob>(); });
		Load("RevMob");
		Engine.Frame(0.1f);
		Assert.Equal(400, RevMob.Sessions);
		Assert.InRange(RevMob.Fullscreens, 60, 140);
		// Loading level 1 destroys every manager. Each is expected to log two removal lines and
		// one destruction line.
		Load("1");
		Assert.Equal(800, Logged("rev was removed"));
		Assert.Equal(400, Logged("rev was destroyed"));
	}

	[Fact]
	public void TestPanelButtonsCallTheAdManager()
	{
		Engine.AddLevel("Test", () => { new GameObject("Ads").AddComponent<XPBannerAds>(); new GameObject("Panel").AddComponent<TestAds>(); });
		Load("Test");
		Engine.Frame(0.1f);
		// Three buttons share the text ShowBanner, and GUILayout.Button matches by text, so one
		// click presses all three.
		Assert.Equal(new[] { "ShowBanner", "ShowBanner", "ShowBanner", "HideBanner", "Call inter now", "Call inter with delay" }, Engine.Buttons);
		Engine.Click("HideBanner");
		Engine.Frame(0.1f);
		Assert.True(AdMobAndroid.BannerHidden);
		Engine.Click("ShowBanner");
		Engine.Frame(0.1f);
		Assert.False(AdMobAndroid.BannerHidden);
		Engine.Click("Call inter now");
		Engine.Frame(0.1f);
		Assert.Equal(1, Count("Video"));
		Engine.Click("Call inter with delay");
		Engine.Frame(0.1f);
		Assert.Equal(1, Logged("trying inter"));
	}

	[Fact]
	public void VideoButtonShowsReadinessPlaysOnceAndLogsRewardWhileEnabled()
	{
		XPPlayVideoZoneButton button = new GameObject("VideoButton").AddComponent<XPPlayVideoZoneButton>();
		button.zoneIdKey = "zone";
		GameObject ready = button.readyTexture = new GameObject("Ready"), notReady = button.notReadyTexture = new GameObject("NotReady");
		Engine.Frame(0.1f);
		Assert.True(!ready.activeSelf && notReady.activeSelf);
		button.PerformButtonPressLogic();
		Assert.Equal(1, Logged("VideoButton tried to trigger playing an ad"));
		ADCAdManager.Downloaded["zone"] = Tuple.Create("coins", 5);
		Engine.Frame(0.1f);
		Assert.True(ready.activeSelf && !notReady.activeSelf);
		button.PerformButtonPressLogic();
		// The first press takes the video out of Downloaded, so the second press finds none and
		// plays nothing.
		button.PerformButtonPressLogic();
		Assert.Equal(1, ADCAdManager.VideosShown);
		Assert.Equal(2, Logged("VideoButton tried to trigger playing an ad"));
		Assert.Equal(1, Logged("V4VC SUCCESS: name = coins, amount = 5"));

		// Once disabled, the script is expected to stop logging rewards, so a video shown now adds
		// no line.
		button.enabled = false;
		Engine.Frame(0.1f);
		ADCAdManager.Downloaded["zone"] = Tuple.Create("coins", 5);
		ADCAdManager.ShowVideoAdByZoneKey("zone", true, true);
		Assert.Equal(1, Logged("V4VC SUCCESS"));
	}
}
