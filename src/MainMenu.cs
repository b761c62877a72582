/*
 * Fills the main menu's labels for best score and rounded best distance, and applies the saved
 * Sound choice to the button sprite and the global volume. It then shows the banner, preloads an
 * interstitial and records MainMenu as Market's current screen. Reload refreshes only the two
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class MainMenu : MonoBehaviour {
	private bool reload = true;
	public Button SoundButton;

	public void Reload()
	{
		reload = true;
		Market.GetChild (GameScreen.MainMenu, "HighScoreIcon").transform.Find("HighScoreText").GetComponent<Text>().text =  Variable.GetHighestScore().ToString();
		Market.GetChild (GameScreen.MainMenu, "HighDistanceIcon").transform.Find("HighScoreText").GetComponent<Text>().text =  Mathf.RoundToInt (Variable.GetHighestDistance()).ToString();
	}

	// Use this for initialization
	void Start () {
		Market.GetChild (GameScreen.MainMenu, "HighScoreIcon").transform.Find("HighScoreText").GetComponent<Text>().text =  Variable.GetHighestScore().ToString();
		Market.GetChild (GameScreen.MainMenu, "HighDistanceIcon").transform.Find("HighScoreText").GetComponent<Text>().text =  Mathf.RoundToInt(Variable.GetHighestDistance()).ToString();

		if (PlayerPrefs.HasKey ("Sound")) 
		{
			// Only the values 0 and 1 change anything; any other stored value leaves the sprite
			// and volume as they are.
			if (PlayerPrefs.GetInt ("Sound") == 0) 
			{
				SoundButton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Sprite/SoundButtonOff");
				AudioListener.volume = 0;
			}
		
			else if (PlayerPrefs.GetInt ("Sound") == 1) 
			{
				SoundButton.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Sprite/SoundButtonOn");
				AudioListener.volume = 1;
			}
		}
		
		SimpleGoogleAdmobScript.Instance.ShowBanner ();
		SimpleGoogleAdmobScript.Instance.LoadInterstitial ();

		Market.CurrentScreen = GameScreen.MainMenu;
	}
}
