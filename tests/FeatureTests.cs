/*
 * Drives the game end to end through the World helpers. Each test starts from an empty world and
 * reaches a scene through Host.Start, Menu or Play. It then feeds text commands (wait, tap, click,
 * key, right) to Run and asserts on the scene and screen text that Run returns, on PlayerPrefs,
 * and on the console output captured in log. Many tests pair two waits so that one assertion lands
 * just before a change and the next just after it, which pins down when a screen or object
 * switches. The last tests build objects by hand to exercise the package classes outside any
 * scene.
 */
using System.Collections.Generic;
using PrimitivePlus;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game and its packages offer.
public class FeatureTests : World
{
	[Fact]
	public void SplashLeadsToTheMenuAndOneMarketStays()
	{
		Host.Start();
		var market = Market.Instance;
		// The waits of 2.9 and then 0.2 seconds bracket the end of the splash: the splash title is
		// still showing at 2.9 seconds, and the scene is MainMenu by 3.1.
		Assert.StartsWith("scene Splash, screen SplashPanel\n  Canvas/SplashPanel/Title", Run("wait 2.9"));
		Assert.StartsWith("scene MainMenu", Run("wait 0.2"));
		// Reloading the splash scene must not create a second Market, so the instance captured
		// before the reload must be the same object afterwards.
		Application.LoadLevel("Splash");
		Run("wait 0.1");
		Assert.Same(market, Market.Instance);
	}

	[Fact]
	public void MenuShowsTheBestsAndTheStoredSound()
	{
		PlayerPrefs.SetInt("Score", 40);
		PlayerPrefs.SetFloat("Meters", 12.6f);
		// Sound 0 must show the off sprite and mute the listener; the reload further down with
		// Sound 1 checks the on branch.
		PlayerPrefs.SetInt("Sound", 0);
		Menu();
		var state = Host.State();
		Assert.Contains("HighScoreIcon/HighScoreText = 40", state);
		// The stored 12.6 meters is shown as 13, so the distance is rounded, not truncated.
		Assert.Contains("HighDistanceIcon/HighScoreText = 13", state);
		Assert.Equal("SoundButtonOff", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("Ad: banner shown", log.ToString());
		PlayerPrefs.SetInt("Sound", 1);
		Application.LoadLevel("MainMenu");
		Run("wait 0.1");
		Assert.Equal("SoundButtonOn", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void BackKeyWaitsForTheClickThenSwitches()
	{
		Menu();
		// The first Escape opens the exit panel. A second Escape does not switch at once, and the
		// menu panel only returns after 0.3 more seconds.
		Assert.Contains("screen ExitPanel", Run("key Escape"));
		Assert.Contains("screen ExitPanel", Run("key Escape"));
		Assert.Contains("screen MainMenuPanel", Run("wait 0.3"));
	}

	[Fact]
	public void RatePromptOpensOnTheFifthLaunch()
	{
		// Played is preset to 4, so this launch counts as the fifth. The prompt must be absent at
		// 4.9 seconds and present at 5.1.
		PlayerPrefs.SetInt("Played", 4);
		Host.Start();
		Assert.DoesNotContain("RateUsPanel", Run("wait 4.9"));
		Assert.Contains("Market/RateUsPanel/Title", Run("wait 0.2"));
		Assert.DoesNotContain("RateUsPanel", Run("click Rate"));
		Assert.Contains("Open URL: market://", log.ToString());
		// Rate stores 0, the value that keeps the prompt closed on later launches, as the
		// rate-prompt rule test shows.
		Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
	}

	[Fact]
	public void LoadingShowsItsProgressAndCanPause()
	{
		Menu();
		var loading = GameObject.Find("Canvas").transform.Find("LoadingPanel").GetComponent<Loading>();
		// One second after Play, the progress must lie between 5 and 30 percent. The bar's fill
		// mirrors it as a fraction, so 20 percent gives a fillAmount of 0.2.
		var state = Run("click Play", "wait 1");
		float percent = loading.GetProgress();
		Assert.InRange(percent, 5, 30);
		Assert.Equal(percent / 100, loading.loadingBar.fillAmount, 1);
		loading.Pause();
		// While paused, a further second must leave the text unchanged from the last scene section
		// of the earlier output, and the progress must not move.
		Assert.Equal(state.Substring(state.LastIndexOf("scene")), Run("wait 1"));
		Assert.Equal(percent, loading.GetProgress());
		loading.Release();
		// After Release, loading resumes: the scene is still MainMenu 3 seconds later and becomes
		// GamePlay within 9 more.
		Assert.Contains("scene MainMenu", Run("wait 3"));
		Assert.Contains("scene GamePlay", Run("wait 9"));
	}

	[Fact]
	public void TapsThrowBallsThatScoreOnce()
	{
		var player = Play();
		float start = player.meter;
		// The HUD already shows 4 balls in the state returned with the tap.
		Assert.Contains("Canvas/HudPanel/BallText = 4", Run("tap 360 640"));
		// The hit scores 5, and the glass collider is then disabled so the same glass cannot score
		// a second time.
		Assert.Contains("ScoreIcon/ScoreText = 5", Run("wait 2.5"));
		Assert.False(GameObject.Find("Glass").GetComponent<BoxCollider>().enabled);
		// Meter advances at 8 per second. The 2.5 seconds plus the tap's 1/60 frame give 8 ×
		// 2.5167 ≈ 20.13, and the camera's z position tracks meter.
		Assert.Equal(8 * (2.5f + 1 / 60f), player.meter - start, 2);
		Assert.Equal(player.meter, player.transform.position.z, 3);
		Assert.Equal(4, player.balls);
	}

	[Fact]
	public void RunningOutOfBallsShowsTheGameOverPanel()
	{
		// A stored best of 3 is below the run's 5, so the game-over panel must raise the high
		// score to 5 and save it.
		PlayerPrefs.SetInt("Score", 3);
		var player = Play();
		Run("tap 360 640", "tap 100 640", "tap 100 640", "tap 100 640", "tap 100 640");
		// After a sixth tap, the Game Over text must still be absent 4.9 seconds later; it appears
		// within the next 0.2.
		Assert.DoesNotContain("GameOverText", Run("tap 100 640", "wait 4.9"));
		Assert.Contains("Canvas/GameOverText = Game Over", Run("wait 0.2"));
		// The panel follows the text: it is absent 1.1 seconds later and shown after 0.3 more.
		Assert.DoesNotContain("GameOverPanel", Run("wait 1.1"));
		var state = Run("wait 0.3");
		Assert.Contains("GameOverPanel/ScoreIcon/ScoreText = 5\n", state);
		Assert.Contains("GameOverPanel/HighScoreIcon/HighScoreText = 5\n", state);
		Assert.Contains("GameOverPanel/HighDistanceIcon/HighScoreText = " + Mathf.RoundToInt(Variable.meters) + "\n", state);
		Assert.Equal(5, PlayerPrefs.GetInt("Score"));
		// By game over the player has slowed below 5, and the saved meters stay below the camera's
		// current meter.
		Assert.True(player.speed < 5 && PlayerPrefs.GetFloat("Meters") < player.meter);
	}

	[Fact]
	public void WatchedVideoContinuesTheRun()
	{
		var player = Play();
		PlayToGameOver();
		// Continuing by video restores 20 balls and speed 8 and hides the panel; firing all 20
		// balls ends the run again within 7 seconds.
		var state = Run("click Continue_withVideo", "wait 1.5");
		Assert.Contains("Canvas/HudPanel/BallText = 20", state);
		Assert.DoesNotContain("Canvas/GameOverPanel", state);
		Assert.Equal(8, player.speed);
		for (int i = 0; i < 20; i++)
			Run("tap 100 640");
		Assert.Contains("screen GameOverPanel", Run("wait 7"));
	}

	[Fact]
	public void FirstFacebookShareContinuesTheRun()
	{
		var player = Play();
		PlayToGameOver();
		int posts = 0;
		// Counts successful posts through PostSucceeded; the single share click must raise it
		// exactly once.
		FacebookIntegration.Instance.PostSucceeded += (sender, e) => posts++;
		Assert.Contains("Canvas/HudPanel/BallText = 20", Run("click Continue_withFacebookShare"));
		// After the share the button is disabled, and 10 coins and PostedFacebook 1 are stored.
		Assert.False(Child(GameScreen.GameOver).transform.Find("Continue_withFacebookShare").GetComponent<Button>().interactable);
		Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("PostedFacebook"));
		Assert.Equal(1, posts);
	}

	[Fact]
	public void LeaderboardSubmitsTheBestsAndShowsTheBoards()
	{
		PlayerPrefs.SetInt("Score", 30);
		// 120.4 meters is submitted and stored as the integer 120 in last_leader_meters.
		PlayerPrefs.SetFloat("Meters", 120.4f);
		Menu();
		Run("click Leaderboard");
		Assert.Contains("Leaderboards: best_score = 30 best_distance = 120", log.ToString());
		Assert.Equal(30, PlayerPrefs.GetInt("last_leader_score"));
		Assert.Equal(120, PlayerPrefs.GetInt("last_leader_meters"));
	}

	[Fact]
	public void RestartAfterTheInterstitialReloadsThePlay()
	{
		Play();
		PlayToGameOver();
		// Restart goes straight to the loading panel and logs an interstitial; 7 seconds later the
		// HUD shows a score of 0 for the new run.
		Assert.Contains("screen LoadingPanel\n  Canvas/LoadingPanel/Percent", Run("click Restart"));
		Assert.Contains("Ad: interstitial shown", log.ToString());
		Assert.Contains("Canvas/HudPanel/ScoreIcon/ScoreText = 0", Run("wait 7"));
	}

	[Fact]
	public void ObstacleMovesAndTurnsOnceTheGameStarts()
	{
		Play();
		var moving = GameObject.Find("Moving").GetComponent<Behaviour>();
		// Rotation about y is switched on. Market.Menu then puts the game back in menu state to
		// show that the obstacle stays still until GamePlay.
		moving.useRotation = moving.yRot = true;
		Market.Menu();
		float x = moving.transform.position.x;
		Run("wait 1");
		Assert.Equal(x, moving.transform.position.x);
		Market.GamePlay();
		Run("wait 1");
		// One second of play moves x by 2 and turns y by 1 degree; with looping left on,
		// positionIndex is back at 0 after 2.5 more seconds.
		Assert.Equal(x + 2, moving.transform.position.x, 3);
		Assert.Equal(1, moving.transform.eulerAngles.y, 3);
		Run("wait 2.5");
		Assert.Equal(0, moving.positionIndex);
	}

	[Fact]
	public void BackBoundaryDestroysOnlyConeClones()
	{
		var player = Play();
		// blueHits is set to 3 before the cone clone reaches the back boundary. The boundary must
		// destroy the clone and reset blueHits to 0, while the glass remains.
		player.blueHits = 3;
		Assert.NotNull(GameObject.Find("FracturedCone2(Clone)"));
		Run("wait 3.5");
		Assert.Null(GameObject.Find("FracturedCone2(Clone)"));
		Assert.Equal(0, player.blueHits);
		Assert.NotNull(GameObject.Find("Glass"));
	}

	[Fact]
	public void FadeOutFadesRisesHidesTheAimAndDeactivates()
	{
		Play();
		var popup = Child("RapidPopup");
		var fade = popup.GetComponent<FadeOut>();
		// HideAim makes the fade also hide the crosshair, which goes between 1.4 and 1.45 seconds;
		// the popup itself deactivates between 3.4 and 3.6 seconds.
		fade.HideAim = true;
		popup.SetActive(true);
		Run("wait 0.05");
		// After 0.05 seconds the alpha is 246/255, about 0.965, and the popup has risen above y 0.
		Assert.Equal(246f / 255, popup.GetComponent<Text>().color.a, 3);
		Assert.True(popup.transform.position.y > 0);
		Assert.Contains("Canvas/Crosshair", Run("wait 1.35"));
		Assert.DoesNotContain("Canvas/Crosshair", Run("wait 0.05"));
		Assert.Contains("RapidPopup", Run("wait 1.95"));
		Assert.DoesNotContain("RapidPopup", Run("wait 0.2"));
	}

	[Fact]
	public void DestorySelfGoesTwoSecondsAfterItsLastChildButOne()
	{
		var parent = new GameObject("Parent");
		parent.AddComponent<destorySelf>();
		var first = new GameObject("First");
		first.transform.SetParent(parent.transform);
		new GameObject("Second").transform.SetParent(parent.transform);
		Run("wait 1");
		Object.Destroy(first);
		Run("wait 2");
		Assert.True(parent);
		Run("wait 0.1");
		Assert.False(parent);
	}

	[Fact]
	public void RightClickLogsTheNextNumberedScreenshot()
	{
		// With n preset to 4, two right clicks log screenshots 5 and 6 and leave n at 7.
		PlayerPrefs.SetInt("n", 4);
		Play();
		Run("right", "right");
		Assert.Contains("D:/Screenshots/5.png\nScreenshot (no renderer): D:/Screenshots/6.png", log.ToString());
		Assert.Equal(7, PlayerPrefs.GetInt("n"));
	}

	[Fact]
	public void WheelTorqueDrivesTheMotionAmount()
	{
		var wheel = new GameObject("Wheel");
		var body = wheel.AddComponent<Rigidbody>();
		var controller = wheel.AddComponent<ExampleWheelController>();
		// With acceleration 50, holding Up sets _MotionAmount to 0.1 at 0.2 seconds, then to 0.25
		// with angular velocity x at -100; holding Down then gives -0.25.
		controller.acceleration = 50;
		controller.motionVectorRenderer = wheel.AddComponent<MeshRenderer>();
		controller.motionVectorRenderer.material = new Material(Shader.Find("Standard"));
		int motion = Shader.PropertyToID("_MotionAmount");
		Input.Press(KeyCode.UpArrow);
		Run("wait 0.2");
		Assert.Equal(0.1f, controller.motionVectorRenderer.material.GetFloat(motion), 2);
		Run("wait 3");
		Assert.Equal(-100, body.angularVelocity.x, 3);
		Assert.Equal(0.25f, controller.motionVectorRenderer.material.GetFloat(motion));
		Input.Release(KeyCode.UpArrow);
		Input.Press(KeyCode.DownArrow);
		Run("wait 3");
		Assert.Equal(-0.25f, controller.motionVectorRenderer.material.GetFloat(motion));
	}

	[Fact]
	public void PrimitivePlusCreatesTheShapeWithItsMaterials()
	{
		// A Cube gets a mesh named Cube with 36 triangle indices, which is 12 triangles, plus a
		// Diffuse material and a BoxCollider.
		var cube = PrimitivePlusObject.CreatePrimitivePlus(PrimitivePlusType.Cube);
		var renderer = cube.GetComponent<MeshRenderer>();
		var original = renderer.sharedMaterial;
		Assert.Equal("Cube", cube.name);
		Assert.Equal("Cube", cube.GetComponent<MeshFilter>().sharedMesh.name);
		Assert.Equal(36, cube.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
		Assert.Equal("Diffuse", original.shader.name);
		Assert.NotNull(cube.GetComponent<BoxCollider>());
		var material = cube.GetComponent<PrimitivePlusMaterial>();
		// SetNewMaterial puts in a distinct material named New Material; SetSharedMaterial then
		// restores the given one.
		material.SetNewMaterial();
		Assert.Equal("New Material", renderer.sharedMaterial.name);
		Assert.NotSame(original, renderer.sharedMaterial);
		material.SetSharedMaterial(original);
		Assert.Same(original, renderer.sharedMaterial);
	}

	[Fact]
	public void MaterialFactoryKeepsOneMaterialPerShader()
	{
		// Get returns the cached material when the shader name repeats. After Dispose and one
		// frame that material is destroyed, and a later Get builds a new one.
		var factory = new MaterialFactory();
		var material = factory.Get("Unlit/Color");
		Assert.Same(material, factory.Get("Unlit/Color"));
		Assert.Equal("PostFX - Color", material.name);
		Assert.Equal(HideFlags.DontSave, material.hideFlags);
		factory.Dispose();
		Engine.Frame();
		Assert.True(material == null);
		Assert.NotSame(material, factory.Get("Unlit/Color"));
	}

	[Fact]
	public void MarketSwitchesScreensAndKeepsItsHelpers()
	{
		var canvas = new GameObject("Canvas");
		foreach (var name in new[] { "A", "B", "C" })
			new GameObject(name).transform.SetParent(canvas.transform);
		var market = new GameObject("Market");
		market.AddComponent<AudioSource>();
		// Only C is registered in screenList, so A and B are plain children of the canvas.
		market.AddComponent<Market>().screenList = new List<ScreenInfo> { new ScreenInfo { name = "C", parentName = "Canvas" } };

		// This overload returns B, canvas child index 1, and leaves A inactive and C active, while
		// no current screen is set yet.
		Assert.Same(canvas.transform.GetChild(1).gameObject, Market.SetActive("Canvas", new[] { "C" }, "Canvas", new[] { "C" }, "B"));
		Assert.False(Market.GetChild("Canvas", "A").activeSelf);
		Assert.True(Market.GetChild("Canvas", "C").activeSelf);
		Assert.Null(Market.Instance.GetCurrentScreen());
		// SetActive(0) takes the first screenList entry, C, makes it current and deactivates B.
		Market.SetActive(0);
		Assert.Equal("C", Market.CurrentScreen);
		Assert.Same(Market.Instance.GetScreen("C"), Market.Instance.GetCurrentScreen());
		Assert.False(Market.GetChild("Canvas", "B").activeSelf);
		Assert.Null(Market.GetChild("Canvas", "D"));
		Assert.Contains("Invalid name for parent or child.", log.ToString());
		Assert.Same(market.GetComponent<AudioSource>(), Market.Get<AudioSource>("Market"));

		// TimePause and TimeRelease set timeScale to 0 and 1. GamePlay, GameOver and Menu then
		// move Started and Finished through three distinct combinations.
		Market.TimePause();
		Assert.Equal(0, Time.timeScale);
		Market.TimeRelease();
		Assert.Equal(1, Time.timeScale);
		Market.UpdateVolume(0.5f);
		Assert.Equal(0.5f, AudioListener.volume);
		Market.GamePlay();
		Assert.True(Market.Started && !Market.Finished);
		Market.GameOver();
		Assert.True(!Market.Started && Market.Finished);
		Market.Menu();
		Assert.False(Market.Started || Market.Finished);
	}
}
