/*
 * Drives one play session: while Market.Started is set it shows the ball count from the camera's
 * UltimateFracturingFPS. When balls run out it slows that component's speed, saves the distance
 * and, five seconds later, shows the game-over text. While Market.Finished is set, Update fills
 * the Game Over panel once. Continue_GamePlay resumes a run with 20 extra balls, and a first
 * successful Facebook share calls it.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class GamePlay : MonoBehaviour {

    public Text ballText;

    public GameObject RapidFireIndicator;
    public GameObject RapidPopup;

    private UltimateFracturingFPS ultimateFracturingFPS;

    public bool callonce;

	void Awake () 
	{
	    VideoAds.instance.loadad();
        callonce = false;
    	TileGeneration.cycle = 0;
        // Found by the object name Main Camera; Update and Continue_GamePlay read and change its
        // balls and speed.
        ultimateFracturingFPS = GameObject.Find("Main Camera").GetComponent<UltimateFracturingFPS>();
    }

	void Start () 
	{
        Variable.Reset();
        Variable.ResetMeters();
        if (PlayerPrefs.HasKey("Sound"))
        {
            AudioSource music = Camera.main.transform.Find("BackgroundMusic").GetComponent<AudioSource>();
            // Sound is stored as an int, so music volume becomes exactly 0 or 1 for the values
            // MainMenu handles.
            music.volume = PlayerPrefs.GetInt("Sound");
        }

        AudioListener.volume = 1f;
        Market.GamePlay();
		SimpleGoogleAdmobScript.Instance.HideBanner ();
		SimpleGoogleAdmobScript.Instance.LoadInterstitial ();
	}
	
	void Update () 
	{
	    if (Market.Started)
	    {
	        ballText.text = ultimateFracturingFPS.balls.ToString();

            // The first time numberOfRipad is positive, the popup and indicator appear, and the
            // saved RipadPopupShown flag keeps them from appearing again on later runs.
            if (ultimateFracturingFPS.numberOfRipad > 0 && !PlayerPrefs.HasKey("RipadPopupShown"))
	        {
                PlayerPrefs.SetInt("RipadPopupShown", 1);

                RapidPopup.SetActive(true);
	            RapidFireIndicator.SetActive(true);
	        }

	        if (ultimateFracturingFPS.balls <= 0)
	        {
	            // Eases speed toward zero by 1% of what remains each frame, so 8 becomes 7.92 and
	            // then about 7.84.
	            ultimateFracturingFPS.speed = Mathf.Lerp(ultimateFracturingFPS.speed, 0f, 0.01f);
	            // callonce limits the distance save and the delayed GameOver to one per run-out,
	            // and Continue_GamePlay clears it again.
	            if (!callonce)
	            {
	                Variable.meters = ultimateFracturingFPS.meter;
	                Variable.Savemeters();
	                callonce = true;
	                this.Invoke(nameof(GameOver), 5.0f);
	            }

	        }
        }

        if (Market.Finished)
        {
            Market.SetActive("Canvas", null, "Canvas", null, GameScreen.GameOver);
            // Market.Menu clears Finished, so this panel fill runs once per Market.GameOver call
            // rather than every frame.
            Market.Menu();
            Variable.SaveScore();

            Market.GetChild(GameScreen.GameOver, "ScoreIcon").transform.Find("ScoreText").GetComponent<Text>().text = Variable.Score.ToString();
            Market.GetChild(GameScreen.GameOver, "HighScoreIcon").transform.Find("HighScoreText").GetComponent<Text>().text = Variable.GetHighestScore().ToString();
            Market.GetChild(GameScreen.GameOver, "HighDistanceIcon").transform.Find("HighScoreText").GetComponent<Text>().text = Mathf.RoundToInt(Variable.meters).ToString();
         
        }
        

	}

    void GameOver()
    {
        if (!Market.GetChild("Canvas", "GameOverText").activeSelf)
        {
            Market.GetChild("Canvas", "GameOverText").SetActive(true);
        }
    }

    public void Play_VideoAd()
    {
        VideoAds.instance.showad();
        
    }

    public void Continue_GamePlay()
    {
  
        Market.Started = true;
        callonce = false;

        if(Market.GetChild("Canvas", "GameOverPanel").activeSelf)
        {
            Market.GetChild("Canvas", "GameOverPanel").SetActive(false);
        }

        Market.GetChild("Canvas", "HudPanel").SetActive(true);
        Camera.main.GetComponent<UltimateFracturingFPS>().balls += 20;
        ultimateFracturingFPS.speed = 8f;
    }

    public void Continue_withFacebookshare()
    {
        FacebookIntegration.Instance.OpenFacebook();
    }

}
