/*
 * Maps screen keys to the GameObject names that Market looks up by name, and GamePlay is also
 * compared with the active scene's name.
 */
using UnityEngine;

public class GameScreen {

	//Scenes
	public static string Splash = "SplashPanel";
	public static string Exit = "ExitPanel";
	public static string MainMenu = "MainMenuPanel";
	public static string Mode = "ModePanel";
	public static string Story = "StoryPanel";
	public static string Loading = "LoadingPanel";
	public static string GamePlay = "GamePlay";

	//Hud
	public static string Hud = "HudPanel";
	public static string Paused = "PausedPanel";
	public static string GameOver = "GameOverPanel";
	public static string Completed = "GameCompletedPanel";
	public static string CommingSoon = "CommingSoonPanel";
}
