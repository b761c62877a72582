/*
 * After an AdMob ad completes, reads the ReturnCode preference to choose what follows. A value of
 * 0 resumes the Loading screen, 1 loads GamePlay and 2 loads MainMenu; the last two save the score
 * first, and any other value does nothing.
 */
using UnityEngine;

public class Google : MonoBehaviour {

	public SimpleGoogleAdmobScript admob;

	// Use this for initialization
	void Start () 
	{
		admob.AdCompleted += Admob_AdCompleted;
	}

	private void Admob_AdCompleted (object sender, System.EventArgs e)
	{
		int return_code = PlayerPrefs.GetInt ("ReturnCode");
		
		if (return_code == 0)
		{
			TileGeneration.cycle  = 0;
			Market.SetActive ("Canvas", null, "Canvas", null,  GameScreen.Loading).GetComponent <Loading>().Release();
		}

		else if (return_code == 1)
		{
			Variable.SaveScore();
			TileGeneration.cycle = 0;
			Market.SetActive ("Canvas", null , "Canvas" , null, GameScreen.Loading);
			// Set right after activation, before the next Update of Loading begins the load that
			// reads sceneName.
			Market.GetChild ("Canvas", GameScreen.Loading).GetComponent <Loading>().sceneName = "GamePlay";
		}

		else if (return_code == 2)
		{
			Variable.SaveScore();
			Market.Menu();
			Market.SetActive("Canvas", null, "Canvas", null, GameScreen.Loading);
			Market.GetChild ("Canvas", GameScreen.Loading).GetComponent <Loading>().sceneName = "MainMenu";
		}
	}
}
