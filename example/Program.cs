/*
 * Drives the game from standard input. It starts the host and prints the screen state, then runs
 * each line as a command and prints the state after it. Any exception becomes an "Error:" line, so
 * later commands still run. Run splits the command into words, advances the engine by whole frames
 * and returns State. State lists the scene, Market.CurrentScreen, and each active Text under
 * Canvas and the Market instance with its path.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: loads "Splash", then plays the commands of standard input, a line each.
public static class Program
{
	public static void Main()
	{
		Host.Start();
		Console.Write(Host.State());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(Host.Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
		// Prefs reach disk only here, once input ends.
		PlayerPrefs.Save();
	}
}

public static class Host
{
	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevel("Splash");
		Engine.Frame();
	}

	// wait S | tap X Y | right | key NAME | click NAME; returns what the screen shows after it.
	public static string Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return "";
		switch (words[0])
		{
			case "wait":
				// Seconds become frames at 60 a second, rounded: 0.5 gives 30 frames, while 0.008
				// gives none.
				for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 0; frames--)
					Engine.Frame();
				break;
			case "tap":
				Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
				Press(KeyCode.Mouse0);
				break;
			case "right":
				Press(KeyCode.Mouse1);
				break;
			case "key":
				Press(Enum.Parse<KeyCode>(words[1]));
				break;
			case "click":
				var button = GameObject.Find(words[1])?.GetComponent<Button>();
				if (button && button.interactable)
					button.onClick?.Invoke();
				Engine.Frame();
				break;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
		return State();
	}

	static void Press(KeyCode key)
	{
		Input.Press(key);
		Engine.Frame();
		// The key is held for one frame, and that frame clears its down state, so a down check
		// sees it exactly once.
		Input.Release(key);
	}

	public static string State()
	{
		var state = new StringBuilder("scene " + SceneManager.GetActiveScene().name + ", screen " + Market.CurrentScreen + "\n");
		foreach (var root in new Component[] { GameObject.Find("Canvas")?.transform, Market.Instance })
			if (root)
				foreach (var text in root.GetComponentsInChildren<Text>())
					state.Append("  " + Path(text.transform) + " = " + text.text + "\n");
		return state.ToString();
	}

	static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.name : t.name;
}
