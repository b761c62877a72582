using System;
using System.IO;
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
}
