// The start: builds the game's levels as its scenes hold them, through the engine stand-in,
// and plays one round as a player would.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each method builds one level's objects in code, where the game would load a scene. Engine runs
/// the method at the end of the frame in which Application.LoadLevel picked its name, after
/// destroying every object that is not kept.
/// </summary>
public static class Levels
{
	public static void AddLevels()
	{
		// These are the names Application.LoadLevel must be given. A name not added here is only
		// logged, and the current level stays.
		Engine.AddLevel("1", Splash);
		Engine.AddLevel("2", Ads);
		Engine.AddLevel("Main", Game);
	}

	public static void Splash()
	{
		new GameObject("Splash").AddComponent<LoadScene>();
	}

	public static void Ads()
	{
		new GameObject("Ads").AddComponent<XPBannerAds>().admobAndroidIdInter = "ADMOB_ANDROID_INTERSTITIAL_ID";
		new GameObject("RevMob").AddComponent<AdManagerRevMob>();
		new GameObject("LoadMain").AddComponent<LoadMain>();
	}

	public static void Game()
	{
		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<AudioSource>();
		GameManager game = manager.AddComponent<GameManager>();
		game.smokeParticles = new GameObject("Smoke");
		game.fireParticles = Inactive("Fire");
		game.expParticles = Inactive("Explosion");
		game.expPosition = new GameObject("ExplosionPosition").transform;
		game.expPosition.position = new Vector3(0, -1, 0);
		// Both cars are built inactive, and Find and FindGameObjectsWithTag skip inactive objects,
		// so none of their parts can be found until one car is activated. The tests expect exactly
		// one car to be active once a round starts.
		game.cars = new GameObject[] { Car("Car 1"), Car("Car 2") };
		GameObject player = new GameObject("Player");
		player.AddComponent<Pause>().Msp = player.AddComponent<MSPFps>();
	}

	static GameObject Car(string name)
	{
		GameObject car = Inactive(name);
		GameObject body = Part("Body", car);
		body.AddComponent<Rigidbody>();
		body.AddComponent<Renderer>().materials = new Material[] { new Material { name = "Color" }, new Material { name = "Chrome" } };
		body.AddComponent<RandomMatColor>();
		body.transform.position = new Vector3(0, 0.5f, 0);
		for (int i = 0; i < 4; i++)
		{
			GameObject wheel = Part("Wheel", car);
			wheel.tag = "Wheels";
			wheel.AddComponent<Rigidbody>().isKinematic = true;
			wheel.AddComponent<BoxCollider>();
			wheel.GetComponent<Target>().playsSoundOnce = true;
			// Wheels land at the four corners: i = 0 at (-1, 0, -1.5), 1 at (-1, 0, 1.5), 2 at (1,
			// 0, -1.5) and 3 at (1, 0, 1.5).
			wheel.transform.position = new Vector3(i < 2 ? -1 : 1, 0, i % 2 == 0 ? -1.5f : 1.5f);
		}
		// The windscreen is made without Part, so it has no Target of its own; hits reach it only
		// through the Glass part that points at it.
		GameObject pane = new GameObject("Windscreen");
		pane.transform.parent = car.transform;
		pane.AddComponent<Renderer>().materials = new Material[] { new Material { name = "Frame" }, new Material { name = "glass" } };
		pane.AddComponent<GlassBreakHideMaterial>();
		Part("Glass", car).GetComponent<Target>().glass = pane;
		Part("Mirror", car).GetComponent<Target>().isDamageArea = false;
		return car;
	}

	static GameObject Part(string name, GameObject car)
	{
		GameObject part = new GameObject(name);
		part.transform.parent = car.transform;
		part.AddComponent<Target>();
		return part;
	}

	static GameObject Inactive(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}
}

public static class Program
{
	static GameManager game;

	public static void Main()
	{
		Levels.AddLevels();
		Say("The player starts the game: level 1, the splash.");
		// LoadLevel only marks the level, and the splash chain needs frames, so frames run until
		// Main's GameManager can be found.
		Application.LoadLevel("1");
		while (GameObject.Find("GameManager") == null)
			Engine.Frame(0.1f);
		Round();

		MSPFps player = GameObject.Find("Player").GetComponent<MSPFps>();
		player.MSPControl.PauseStatus = true;
		Engine.Frame(0.1f);
		Say("The player pauses. Menu: " + string.Join(", ", Engine.Buttons));
		Engine.Click("BACK");
		Engine.Frame(0.1f);
		Say("The player clicks BACK. Paused: " + player.MSPControl.PauseStatus);

		// Seven targets of the active car: its four wheels, then body, glass and mirror.
		Target[] parts = GameObject.FindGameObjectsWithTag("Wheels").Concat(new[] { GameObject.Find("Body"), GameObject.Find("Glass"), GameObject.Find("Mirror") }).Select(g => g.GetComponent<Target>()).ToArray();
		for (int hits = 1; !game.expParticles.activeSelf; hits++)
		{
			bool smoke = game.smokeParticles.activeSelf, fire = game.fireParticles.activeSelf;
			// hits % 7 walks the list from index 1: hit 1 strikes the second wheel, hit 4 the
			// body, hit 6 the mirror and hit 7 the first wheel, and so on until the explosion is
			// active.
			parts[hits % parts.Length].Hit(10);
			Engine.Frame(0.1f);
			if (game.smokeParticles.activeSelf != smoke)
				Say("Hit " + hits + ": the car smokes.");
			if (game.fireParticles.activeSelf != fire)
				Say("Hit " + hits + ": the car burns.");
		}
		Say("The car explodes: body flies at " + GameObject.Find("Body").rigidbody.velocity.magnitude + ", blast sound playing: " + game.audio.isPlaying);
		while (!GameManager.gameOver)
			Engine.Frame(0.1f);
		Say("Game over. Ads so far: AdMob interstitials " + AdMobAndroid.InterstitialsShown + ", RevMob fullscreens " + RevMob.Fullscreens + ", AdColony videos " + ADCAdManager.VideosShown
			+ "; counts before the next video " + PlayerPrefs.GetInt("NumOfTimesVideoCalled") + ", fullscreen " + PlayerPrefs.GetInt("NumOfTimesFullscreenCalled"));
		Say("Menu: " + string.Join(", ", Engine.Buttons));
		Engine.Click("NEW CAR");
		Engine.Frame(0.1f);
		Say("The player clicks NEW CAR.");
		Round();
	}

	static void Round()
	{
		// Math.Round(0.2 / 0.1) is 2, so two frames run, letting the new level's scripts wake and
		// start before the state is read.
		Engine.Run(0.2f);
		game = GameObject.Find("GameManager").GetComponent<GameManager>();
		Say("A round starts with " + game.cars.First(c => c.activeSelf).name + ": smoke after " + GameManager.totalHitsForSmoke + " hits, fire after " + GameManager.totalHitsForFire
			+ ", explosion after " + GameManager.totalHitsForExp + "; hits " + GameManager.totalHits + ", game over: " + GameManager.gameOver + ", smoke showing: " + game.smokeParticles.activeSelf);
	}

	static void Say(string line)
	{
		Console.WriteLine("== " + line);
	}
}
