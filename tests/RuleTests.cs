/*
 * Checks the branches that the features rest on: splash trigger fallbacks, screens that ignore
 * Escape, answers to the rate prompt, ball and bonus rules, Facebook reward limits, leaderboard
 * submission rules, interstitial routing, obstacle looping, save paths per platform, and package
 * error and collider cases. Tests that need more than one fresh start call Engine.Reset between
 * them.
 */
using System;
using PrimitivePlus;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

// The rules, branches and error paths that those features rest on.
public class RuleTests : World
{
	[Fact]
	public void SplashTriggersAScreenOrAnObjectOrLogsAnError()
	{
		// Three fresh starts cover the splash trigger: a named screen with triggerIsScene false,
		// an inactive triggerObject with no trigger name, and a null trigger that only logs an
		// error.
		Host.Start();
		var intro = new GameObject("Intro");
		intro.transform.SetParent(GameObject.Find("Canvas").transform);
		Market.Instance.triggerIsScene = false;
		Market.Instance.trigger = "Intro";
		Market.Instance.screenList.Add(new ScreenInfo { name = "Intro", parentName = "Canvas", toParentName = "Canvas" });
		Assert.StartsWith("scene Splash, screen Intro", Run("wait 3.1"));
		Assert.True(intro.activeSelf);

		Engine.Reset();
		Host.Start();
		var target = new GameObject("Target");
		target.SetActive(false);
		Market.Instance.trigger = "";
		Market.Instance.triggerObject = target;
		Assert.StartsWith("scene Splash", Run("wait 3.1"));
		Assert.True(target.activeSelf);

		Engine.Reset();
		Host.Start();
		Market.Instance.trigger = null;
		Run("wait 3.1");
		Assert.Contains("No Trigger Object/Trigger has been assigned", log.ToString());
	}

	[Fact]
	public void BackKeyIsIgnoredOnLoadingGamePlayAndHud()
	{
		Menu();
		foreach (var screen in new[] { GameScreen.Loading, GameScreen.GamePlay, GameScreen.Hud })
		{
			// Each screen is given Exit as its destination so that any switch would show; Escape
			// plus half a second must still leave that screen current.
			Market.Instance.screenList.Add(new ScreenInfo { name = screen, parentName = "Canvas", to = GameScreen.Exit, toParentName = "Canvas" });
			Market.CurrentScreen = screen;
			Assert.StartsWith("scene MainMenu, screen " + screen, Run("key Escape", "wait 0.5"));
		}
	}

	[Fact]
	public void RatePromptLaterKeepsItNoThanksStopsIt()
	{
		// Later stores Rate 1 and NoThanks stores 0; a launch with Rate 0 and Played at 4 then
		// shows no prompt by 5.1 seconds.
		foreach (var (button, after) in new[] { ("Later", 1), ("NoThanks", 0) })
		{
			Engine.Reset();
			PlayerPrefs.SetInt("Played", 4);
			Host.Start();
			Run("wait 5.1");
			Assert.DoesNotContain("RateUsPanel", Run("click " + button));
			Assert.Equal(after, PlayerPrefs.GetInt("Rate"));
		}
		Engine.Reset();
		PlayerPrefs.SetInt("Played", 4);
		PlayerPrefs.SetInt("Rate", 0);
		Host.Start();
		Assert.DoesNotContain("RateUsPanel", Run("wait 5.1"));
	}

	[Fact]
	public void DroppedBallNeverScoresAndGoesAfterItsLifeTime()
	{
		var player = Play();
		// A dropped clone placed on the glass neither scores nor disables the glass collider, and
		// it is destroyed within 3.1 seconds.
		var ball = UnityEngine.Object.Instantiate(player.ball);
		ball.GetComponent<Ball>().dropped = true;
		ball.transform.position = GameObject.Find("Glass").transform.position;
		Run("wait 0.1");
		Assert.Equal(0, Variable.Score);
		Assert.True(GameObject.Find("Glass").GetComponent<BoxCollider>().enabled);
		Run("wait 3");
		Assert.False(ball);
	}

	[Fact]
	public void BonusGivesBallsAndPastTheMarkARapidFireThatResetsItTo500()
	{
		var player = Play();
		// Aquirable on the glass makes a hit grant 3 balls, so the count goes 4 + 3 = 7. With
		// settime(700) and meter 600 no rapid fire starts. At meter 800 it does: numberOfRipad
		// becomes 1 and time() resets to 500.
		GameObject.Find("Glass").AddComponent<Aquirable>();
		player.settime(700);
		player.meter = 600;
		Assert.DoesNotContain("RapidPopup", Run("tap 360 640", "wait 0.6"));
		Assert.Equal(4 + 3, player.balls);
		Assert.Equal(0, player.numberOfRipad);
		player.meter = 800;
		var state = Run("tap 360 640", "wait 1");
		Assert.Equal(1, player.numberOfRipad);
		Assert.Equal(500, player.time());
		Assert.Contains("Canvas/RapidPopup", state);
		Assert.Contains("Canvas/HudPanel/RapidFireIndicator", state);
		Assert.DoesNotContain("RapidPopup", Run("wait 4"));
	}

	[Fact]
	public void FacebookRewardsOnceUnlessPerPost()
	{
		var player = Play();
		PlayToGameOver();
		Run("click Continue_withFacebookShare");
		// Another OpenFacebook after the first share changes nothing; with rewardPerPost on, it
		// adds 10 more coins but no balls.
		FacebookIntegration.Instance.OpenFacebook();
		Assert.Equal(10, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(20, player.balls);
		FacebookIntegration.Instance.rewardPerPost = true;
		FacebookIntegration.Instance.OpenFacebook();
		Assert.Equal(20, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(20, player.balls);
	}

	[Fact]
	public void LeaderboardSubmitsOnlyWhatIsHigherAndShowsAfterTheDistance()
	{
		PlayerPrefs.SetInt("Score", 30);
		PlayerPrefs.SetFloat("Meters", 120);
		Menu();
		Run("click Leaderboard");
		// The lower score of 20 is not resubmitted, but the higher distance of 150 is. The split
		// count of 2 shows that no new line is logged until the next frame.
		PlayerPrefs.SetInt("Score", 20);
		PlayerPrefs.SetFloat("Meters", 150);
		Leaderboard.instance.openLeaderboard();
		Assert.Equal(2, log.ToString().Split("Leaderboards:").Length);
		Engine.Frame();
		Assert.EndsWith("Leaderboards: best_score = 30 best_distance = 150\n", log.ToString());
		Assert.Equal(30, PlayerPrefs.GetInt("last_leader_score"));
		// Reopening logs again, so the split gives 4 parts for three Leaderboards lines.
		Leaderboard.instance.openLeaderboard();
		Assert.Equal(4, log.ToString().Split("Leaderboards:").Length);
	}

	[Fact]
	public void LeaderboardSignsInFirst()
	{
		PlayerPrefs.SetInt("Score", 30);
		PlayerPrefs.SetFloat("Meters", 120.4f);
		// Started without waiting out the splash, the leaderboard logs nothing at once and submits
		// within 0.05 seconds, after signing in.
		Host.Start();
		Engine.Frame();
		Leaderboard.instance.openLeaderboard();
		Assert.DoesNotContain("Leaderboards", log.ToString());
		Run("wait 0.05");
		Assert.Contains("Leaderboards: best_score = 30 best_distance = 120", log.ToString());
	}

	[Fact]
	public void InterstitialEndSavesTheScoreAndRoutesByItsCode()
	{
		Play();
		// ReturnCode 1 saves the score 7 and reloads GamePlay through the loading panel. With
		// ReturnCode 2 and a score of 2, the stored 7 stays, Started is cleared and MainMenu
		// loads.
		PlayerPrefs.SetInt("ReturnCode", 1);
		Variable.Score = 7;
		SimpleGoogleAdmobScript.Instance.ShowInterstitial();
		Assert.Equal(7, PlayerPrefs.GetInt("Score"));
		Assert.Contains("scene GamePlay, screen LoadingPanel\n  Canvas/HudPanel", Run("wait 7"));
		PlayerPrefs.SetInt("ReturnCode", 2);
		Variable.Score = 2;
		SimpleGoogleAdmobScript.Instance.ShowInterstitial();
		Assert.Equal(7, PlayerPrefs.GetInt("Score"));
		Assert.False(Market.Started);
		Assert.StartsWith("scene MainMenu", Run("wait 7"));
	}

	[Fact]
	public void ObstacleStopsOnTheLastPositionWithoutLoop()
	{
		Play();
		var moving = GameObject.Find("Moving").GetComponent<Behaviour>();
		// With loop off, the obstacle stops at positionIndex 1 with x at 3 after 5 seconds.
		moving.loop = false;
		Run("wait 5");
		Assert.Equal(1, moving.positionIndex);
		Assert.Equal(3, moving.transform.position.x, 3);
	}

	[Fact]
	public void SavePathFollowsThePlatform()
	{
		// On iPhone two segments are dropped from dataPath and Documents is added. On Android the
		// last segment of persistentDataPath is dropped, and on other platforms the last segment
		// of dataPath. The original paths are restored at the end.
		var (dataPath, persistentDataPath) = (Application.dataPath, Application.persistentDataPath);
		Application.dataPath = "/var/app/Game.app/Data";
		Application.persistentDataPath = "/data/files/Program";
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal("/var/app/Documents/save", Market.GetSavePath("save"));
		Application.platform = RuntimePlatform.Android;
		Assert.Equal("/data/files/save", Market.GetSavePath("save"));
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal("/var/app/Game.app/save", Market.GetSavePath("save"));
		(Application.dataPath, Application.persistentDataPath) = (dataPath, persistentDataPath);
	}

	[Fact]
	public void MaterialFactoryRefusesAnUnknownShader()
	{
		// An unknown shader name makes Get throw ArgumentException.
		Assert.Throws<ArgumentException>(() => new MaterialFactory().Get("Hidden/Missing"));
	}

	[Fact]
	public void PrimitivePlusColliderFollowsTheType()
	{
		// A Sphere gets a SphereCollider, while a Cylinder gets a MeshCollider and no
		// SphereCollider.
		Assert.NotNull(PrimitivePlusObject.CreatePrimitivePlus(PrimitivePlusType.Sphere).GetComponent<SphereCollider>());
		var cylinder = PrimitivePlusObject.CreatePrimitivePlus(PrimitivePlusType.Cylinder);
		Assert.Null(cylinder.GetComponent<SphereCollider>());
		Assert.NotNull(cylinder.GetComponent<MeshCollider>());
	}
}
