using System.Collections.Generic;
using PrimitivePlus;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

// One test a job of ../shared/jobs.md, in its order.
public class JobTests : World
{
	[Fact]
	public void MarketSwitchesScreensAndKeepsItsHelpers()
	{
		var canvas = new GameObject("Canvas");
		foreach (var name in new[] { "A", "B", "C" })
			new GameObject(name).transform.SetParent(canvas.transform);
		canvas.transform.Find("A").gameObject.AddComponent<Text>();
		var market = new GameObject("Market");
		market.AddComponent<AudioSource>();
		market.AddComponent<Market>().screenList = new List<ScreenInfo> { new ScreenInfo { name = "C", parentName = "Canvas" } };

		Assert.Same(canvas.transform.Find("B").gameObject, Market.SetActive("Canvas", new[] { "C" }, "Canvas", new[] { "C" }, "B"));
		Assert.False(Market.GetChild("Canvas", "A").activeSelf);
		Assert.True(Market.GetChild("Canvas", "C").activeSelf);
		Assert.Null(Market.Instance.GetCurrentScreen());
		Assert.Equal("C", Market.Instance.GetScreen("C").name);
		Market.SetActive(0);
		Assert.Equal("C", Market.CurrentScreen);
		Assert.Same(Market.Instance.GetScreen("C"), Market.Instance.GetCurrentScreen());
		Assert.False(Market.GetChild("Canvas", "B").activeSelf);
		Assert.Null(Market.GetChild("Canvas", "D"));
		Assert.Contains("Invalid name for parent or child.", log.ToString());
		Market.SetActive("Canvas", null, "Canvas", null, "A");
		Assert.NotNull(Market.Get<Text>("A"));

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
