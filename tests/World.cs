using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's world is static: the tests run one at a time, each from an empty world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
	protected readonly StringWriter log = new StringWriter();

	protected World()
	{
		Engine.Reset();
		Market.Menu();
		Console.SetOut(log);
	}

	protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Run));

	protected static void Menu()
	{
		Host.Start();
		Run("wait 3.1");
	}

	protected static UltimateFracturingFPS Play()
	{
		Menu();
		Application.LoadLevel("GamePlay");
		Run("wait 0.05");
		return GameObject.Find("Main Camera").GetComponent<UltimateFracturingFPS>();
	}

	// One hit on the glass ahead, four throws that miss, and the game-over panel, just shown.
	protected static string PlayToGameOver() => Run("tap 360 640", "tap 100 640", "tap 100 640", "tap 100 640", "tap 100 640", "wait 6.5");

	protected static GameObject Child(string name) => Market.GetChild("Canvas", name);
}
