/*
 * Fills Engine.Scenes with one builder per scene. Loading a scene by name clears the root objects
 * that are not kept and then runs its builder. Each builder makes its objects, names and fields in
 * code through Make, Label, Press and Target. Panels that get switched on later are made inactive.
 * Engine.Load runs a builder while Engine.building is set, so Awake waits until the whole scene
 * exists and sees every field set after AddComponent. Splash holds the Market object with its
 * screen table, its rate-us panel and the service objects. MainMenu and GamePlay hold the
 * canvases, the player, the ball prefab and the targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

// The scene table: each scene built in code with the objects, names and inspector values that
// the scripts look up, and the buttons wired as a scene wires them.
public static class Scenes
{
	/// <summary>
	/// The keys are the names passed to LoadLevel and LoadLevelAsync; any other name is logged and
	/// not loaded.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["Splash"] = Splash;
		Engine.Scenes["MainMenu"] = MainMenu;
		Engine.Scenes["GamePlay"] = GamePlay;
	}

	static void Splash()
	{
		var market = Make("Market");
		market.AddComponent<AudioSource>();
		var m = market.AddComponent<Market>();
		// Way pairs each screen with the one it leads to, both parent names being "Canvas":
		// MainMenu goes to Exit and back, and GameOver goes to Loading.
		m.screenList = new List<ScreenInfo> { Way(GameScreen.MainMenu, GameScreen.Exit), Way(GameScreen.Exit, GameScreen.MainMenu), Way(GameScreen.GameOver, GameScreen.Loading) };
		m.currentScreen = GameScreen.Splash;
		m.handleBack = true;
		// With a length of 0.3, the stub AudioSource reports this clip as playing for 0.3 s after
		// Play.
		m.clickAudio = new AudioClip { name = "Click", length = 0.3f };
		m.lifeTime = 3f;
		m.splashParent = "Canvas";
		m.splashName = GameScreen.Splash;
		m.triggerIsScene = true;
		m.trigger = "MainMenu";
		m.rateuslink = "market://details?id=com.example.program";
		// Made inactive under Market, so State lists its texts only once something activates it.
		var rate = Make("RateUsPanel", market.transform, false).transform;
		m.RateUsPanel = rate.gameObject;
		Label("Title", rate, "Enjoying the game? Rate us!");
		Press("Rate", rate, m.ratepressed);
		Press("Later", rate, m.laterpressed);
		Press("NoThanks", rate, m.nothankspressed);

		var facebook = Make("Facebook").AddComponent<FacebookIntegration>();
		facebook.facebookTitle = "Program";
		facebook.description = "Smash the glass!";
		facebook.rateUsLink = m.rateuslink;
		facebook.coinData = "Coins";
		facebook.coinReward = 10;
		var leaderboard = Make("PlayGames").AddComponent<Leaderboard>();
		leaderboard.leaderboard_id = "best_score";
		leaderboard.leaderboard_id2 = "best_distance";
		var ads = Make("Ads");
		ads.AddComponent<SimpleGoogleAdmobScript>();
		ads.AddComponent<VideoAds>();
		Label("Title", Make(GameScreen.Splash, Make("Canvas").transform).transform, "Program");
	}

	static void MainMenu()
	{
		var canvas = Make("Canvas").transform;
		var menu = Make(GameScreen.MainMenu, canvas).transform;
		// Both labels are named HighScoreText, so each must be reached through its icon;
		// GameObject.Find would return the one under HighScoreIcon, which is made first.
		Label("HighScoreText", Make("HighScoreIcon", menu).transform, "");
		Label("HighScoreText", Make("HighDistanceIcon", menu).transform, "");
		var sound = Press("SoundButton", menu, null);
		sound.gameObject.AddComponent<Image>();
		Press("Play", menu, () => Market.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading));
		Press("Leaderboard", menu, () => Leaderboard.instance.openLeaderboard());
		Label("Title", Make(GameScreen.Exit, canvas, false).transform, "Exit?");
		LoadingPanel(canvas, "GamePlay");
		Make("MainMenu").AddComponent<MainMenu>().SoundButton = sound;
	}

	static void GamePlay()
	{
		// Made an asset before its components are added, so the prefab itself never wakes, updates
		// or collides; only the clones the player throws do.
		var ball = Engine.Asset(Make("Ball"));
		ball.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		ball.AddComponent<Ball>();
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<Rigidbody>();

		var camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var player = camera.AddComponent<UltimateFracturingFPS>();
		player.ball = ball;
		player.balls = 5;
		camera.AddComponent<Screenshot>();
		Make("BackgroundMusic", camera.transform).AddComponent<AudioSource>();
		// As a child of the camera it stays 4 units behind it. Its Rigidbody lets the overlap test
		// pair it with the targets, which have none. A target at z 20 (0.5 deep) touches this
		// 1-deep box while the camera is between z 23.25 and 24.75.
		var back = Make("BackBoundary", camera.transform);
		back.transform.localPosition = new Vector3(0, 0, -4);
		back.transform.localScale = new Vector3(20, 20, 1);
		back.AddComponent<BoxCollider>();
		back.AddComponent<Rigidbody>();
		back.AddComponent<DestoryByBackBoundry>();

		var canvas = Make("Canvas").transform;
		var hud = Make(GameScreen.Hud, canvas).transform;
		Label("ScoreText", Make("ScoreIcon", hud).transform, "0");
		var balls = Label("BallText", hud, "");
		var indicator = Label("RapidFireIndicator", hud, "Rapid fire").gameObject;
		indicator.SetActive(false);
		var over = Make(GameScreen.GameOver, canvas, false).transform;
		Label("ScoreText", Make("ScoreIcon", over).transform, "");
		Label("HighScoreText", Make("HighScoreIcon", over).transform, "");
		Label("HighScoreText", Make("HighDistanceIcon", over).transform, "");
		var gameOverText = Label("GameOverText", canvas, "Game Over").gameObject;
		gameOverText.AddComponent<FadeOut>().GameOver = true;
		gameOverText.SetActive(false);
		Label("Crosshair", canvas, "+");
		var popup = Label("RapidPopup", canvas, "Rapid fire!").gameObject;
		var fade = popup.AddComponent<FadeOut>();
		fade.SelfDestroy = true;
		fade.GoUp = true;
		fade.HideAim = false;
		popup.SetActive(false);
		LoadingPanel(canvas, "GamePlay");

		var play = Make("GamePlay");
		var gamePlay = play.AddComponent<GamePlay>();
		gamePlay.ballText = balls;
		gamePlay.RapidFireIndicator = indicator;
		gamePlay.RapidPopup = popup;
		play.AddComponent<Google>().admob = SimpleGoogleAdmobScript.Instance;
		Press("Continue_withVideo", over, gamePlay.Play_VideoAd);
		Press("Continue_withFacebookShare", over, gamePlay.Continue_withFacebookshare);
		Press("Restart", over, () => SimpleGoogleAdmobScript.Instance.ShowInterstitial());

		Target("Glass", 0, 20);
		// The second Bonus, at z 540, lies past the player's starting mark of 500; this one lies
		// far short of it.
		Target("Bonus", 0, 35).AddComponent<Aquirable>();
		var moving = Target("Moving", -3, 50).AddComponent<Behaviour>();
		moving.positions = new[] { Make("From").transform, Make("To").transform };
		moving.positions[0].position = new Vector3(-3, 0, 50);
		moving.positions[1].position = new Vector3(3, 0, 50);
		moving.useTranslation = true;
		moving.transSpeed = 2f;
		Target("Glass", 0, 70);
		Target("Bonus", 5, 540).AddComponent<Aquirable>();
		var cone = Engine.Asset(Make("FracturedCone2"));
		cone.AddComponent<BoxCollider>();
		UnityEngine.Object.Instantiate(cone).transform.position = new Vector3(0, 0, 10);
	}

	static void LoadingPanel(Transform canvas, string scene)
	{
		// Inactive until a screen switch shows it, and its Loading script wakes only then.
		var panel = Make(GameScreen.Loading, canvas, false);
		var loading = panel.AddComponent<Loading>();
		loading.sceneName = scene;
		loading.loadingBar = Make("Bar", panel.transform).AddComponent<Image>();
		loading.loadingText = Label("Percent", panel.transform, "0 %");
	}

	static GameObject Target(string name, float x, float z)
	{
		var target = Make(name);
		target.tag = "Fractured";
		target.transform.position = new Vector3(x, 0, z);
		target.transform.localScale = new Vector3(3, 3, 0.5f);
		target.AddComponent<BoxCollider>();
		return target;
	}

	static ScreenInfo Way(string from, string to) => new ScreenInfo { name = from, parentName = "Canvas", to = to, toParentName = "Canvas" };

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, Transform parent, string text)
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Press(string name, Transform parent, Action onClick)
	{
		var button = Make(name, parent).AddComponent<Button>();
		// Assigning replaces any handler; null leaves a button whose click does nothing.
		button.onClick = onClick;
		return button;
	}
}
