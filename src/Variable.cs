using UnityEngine;

/// <summary>
/// The run's score and distance; the bests are kept in PlayerPrefs ("Score" is the key that
/// Leaderboard reads).
/// </summary>
public static class Variable
{
	public static int Score;
	public static float meters;

	public static void Reset()
	{
		Score = 0;
	}

	public static void ResetMeters()
	{
		meters = 0;
	}

	public static void SaveScore()
	{
		if (Score > GetHighestScore())
			PlayerPrefs.SetInt("Score", Score);
	}

	public static int GetHighestScore()
	{
		return PlayerPrefs.GetInt("Score");
	}

	public static void Savemeters()
	{
		if (meters > GetHighestDistance())
			PlayerPrefs.SetFloat("Meters", meters);
	}

	public static float GetHighestDistance()
	{
		return PlayerPrefs.GetFloat("Meters");
	}
}
