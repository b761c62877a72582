/*
 * Runs the game's screen switching, splash timing, back-key handling, rate prompt and shared play
 * state from a single persistent instance. Screens are child GameObjects found by name. SetActive
 * hides every child of the source and target parents except listed exceptions, shows the named
 * child and records it in the static CurrentScreen. A back press looks up CurrentScreen in
 * screenList and switches to that entry's to screen, waiting until the click sound has stopped.
 * Menu, GamePlay and GameOver set the static Started and Finished pair that other components read
 * to tell which phase is running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tilemaps;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[RequireComponent (typeof (AudioSource))]
public class Market : MonoBehaviour
{
	public static Market Instance;
	private static string info = "Info";

	[Header("Screen Transition Info")]
	public List<ScreenInfo> screenList;
	public string currentScreen;

	public static string CurrentScreen;
	
	public bool handleBack = false;
	public AudioClip clickAudio;

	private bool pressed = false;

	[Header("Splash Info")]
	public bool isSplash = true;
	public float lifeTime = 4f;
	public string splashParent;
	public string splashName;
	public bool triggerIsScene;
	public string trigger;
	public GameObject triggerObject;

	public string rateuslink;
	public GameObject RateUsPanel;
	private bool SplashShown = false;

	// Use this for initialization
	void Awake () 
	{
		// Only the first Market persists; later copies are destroyed before the play counter below.
		if (Instance)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
			GetComponent<AudioSource> ().clip = clickAudio;
			GetComponent<AudioSource> ().playOnAwake = false;
			CurrentScreen = currentScreen;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Screen.fullScreen = true;

        }

		// Rate starts at 1; ratepressed and nothankspressed set it to 0, which stops the prompt,
		// while laterpressed leaves it unchanged.
		if(!PlayerPrefs.HasKey("Rate"))  
		{
			PlayerPrefs.SetInt("Rate",1);
		}

		// Incremented once per launch, by the Market that persists; the rate prompt appears every
		// fifth count until the user rates or declines.
		PlayerPrefs.SetInt("Played",PlayerPrefs.GetInt("Played")+1);

		if(PlayerPrefs.GetInt("Rate") == 1 && PlayerPrefs.GetInt("Played") % 5 == 0 )
		{
			Invoke("showRateus",5f);
		}
	}

	void showRateus()
	{
		RateUsPanel.SetActive (true);
	}
	void Start () 
	{
		if(isSplash)
		{
			if (!SplashShown)
			{
				HideAllChildren (splashParent, null);
				GetChild (splashParent, splashName).SetActive (true);
				Invoke ("LifeTime", lifeTime);    
			}
		}
	}

	void Update () 
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !Transition.ButtonPressed)
		{
			if (handleBack)
			{
				// Back is ignored on the Loading, GamePlay and Hud screens and while
				// Transition.ButtonPressed is set; otherwise pressed stays set until a switch is
				// made.
				if(CurrentScreen != GameScreen.Loading && CurrentScreen != GameScreen.GamePlay && CurrentScreen != GameScreen.Hud){
					if(!pressed)
					{
						pressed = true;
					}
				}
			}
		}

		if (pressed == true)
		{
			HandleAndroidBackButton (true);
		}

	}

	void LifeTime()
	{
		// A scene trigger loads that scene by name. A screen trigger must name an entry in
		// screenList, because GetScreen returns null otherwise.
		if (triggerIsScene && trigger != null && trigger != string.Empty && trigger.Length > 0)
		{
			Application.LoadLevel (trigger);
		}

		else if (!triggerIsScene && trigger != null && trigger != string.Empty && trigger.Length > 0)
		{
			var screen = GetScreen (trigger);
			SetActive (screen.parentName, screen.parentExceptions, screen.toParentName, screen.toParentExceptions, screen.name);
		}

		else if (triggerObject) 
		{
			triggerObject.SetActive (true);
			
		}

		else
		Debug.LogError ("No Trigger Object/Trigger has been assigned in the inspector.");

		SplashShown = true;
	}

	public static T Get <T> (string name)
	{
		GameObject gameObject = GameObject.Find (name);
		// GameObject.Find matches only active objects, so the name must belong to one, and the
		// component of type T found on it is returned.
		var component = gameObject.GetComponent (typeof(T));
		return (T)System.Convert.ChangeType (component, typeof(T));
	}

	//Find and hide childs of a parent object
	public static void HideAllChildren(string parentName, string[] exceptions)
	{
		int childCount = GameObject.Find (parentName).transform.childCount;

		for (int i = 0; i < childCount; i++)
		{
			Transform child = GameObject.Find (parentName).transform.GetChild (i);

			// Listed exceptions are left as they are, not activated, so a hidden exception stays
			// hidden.
			if (exceptions != null && exceptions.Length > 0)
			{
				bool add = false;

				for (int j = 0; j < exceptions.Length; j++)
				{
					var exception = exceptions [j];
					if (child.name == exception)
					{
						add = true;
						break;
					}
				}

				if (!add)
				{
					child.gameObject.SetActive (false);
				}

			}

			else
			child.gameObject.SetActive (false);

		}
	}

	//Get a child game object
	public static GameObject GetChild(string parentName, string childName)
	{
		int childCount = GameObject.Find (parentName).transform.childCount;

		for (int i = 0; i < childCount; i++)
		{
			Transform child = GameObject.Find (parentName).transform.GetChild (i);

			// Only direct children are searched, and the first name match wins.
			if (childName == child.name)
			{
				return child.gameObject;
			}
		}

		Debug.LogError ("Invalid name for parent or child.");
		return null;
	}

	//Current Screen Info
	public ScreenInfo GetCurrentScreen()
	{
		if (screenList.Count > 0)
		{
			for (int i = 0; i < screenList.Count; i++)
			{
				var screen = screenList [i];

				if (screen.name == CurrentScreen)
				{
					return screen;
				}
			}
		}

		return null;
	}

	//Screen Info
	public ScreenInfo GetScreen(string name)
	{
		if (screenList.Count > 0)
		{
			for (int i = 0; i < screenList.Count; i++)
			{
				var screen = screenList [i];

				if (screen.name == name)
				{
					return screen;
				}
			}
		}

		return null;
	}

	//Active screen at index
	public static GameObject SetActive(int index)
	{
		// Indexes screenList directly, so index must be in range, and parentName serves as both
		// the hidden parent and the lookup parent.
		ScreenInfo screen = Instance.screenList [index];
		HideAllChildren (screen.parentName, screen.parentExceptions);

		GameObject child = GetChild (screen.parentName, screen.name);
		child.SetActive (true);
		CurrentScreen = screen.name;
		
		return child;
	}

	//Active screen by string
	public static GameObject SetActive (string fromParentName, string[] fromParentExceptions, string toParentName, string[] toParentExceptions, string childName)
	{
		// Callers often pass the same parent twice, as with Canvas, which only hides its children
		// twice before the target is shown.
		HideAllChildren (fromParentName, fromParentExceptions);
		HideAllChildren (toParentName, toParentExceptions);

		GameObject child = GetChild (toParentName, childName);
		child.SetActive (true);
		CurrentScreen = childName;

		return child;
	}

	public void HandleAndroidBackButton(bool playSound)
	{
		if (screenList.Count > 0)
		{
			for (int i = 0; i < screenList.Count; i++)
			{
				if (CurrentScreen == screenList [i].name)
				{
					// While the click sound plays, the switch is deferred and pressed stays set,
					// so Update retries on the next frame.
					if (!Instance.GetComponent <AudioSource>().isPlaying)
					{
						// Switches to the entry's to screen under toParentName; the sound then
						// plays only when playSound is set.
						SetActive (screenList [i].parentName, screenList [i].parentExceptions, screenList [i].toParentName, screenList [i].toParentExceptions, screenList [i].to);

						if (playSound)
						Instance.GetComponent<AudioSource>().Play();

						pressed = false;
					}
			
					else
						pressed = true;
			
					break;
				}
			}
		}
	}

	//path to save game data
	public static string GetSavePath(string filename)
	{
		// Example: a dataPath of /a/b/App.app/Data loses the 5-character /Data and then App.app,
		// giving /a/b/Documents/filename.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine(System.IO.Path.Combine(path, "Documents"), filename);
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			// The last segment of the persistent data path is removed, so the file sits in that
			// folder's parent.
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));

			return Path.Combine(path, filename);
		}

		else
		{
			string path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		}
	}

	public static void Menu()
	{
		Started = false;
		Finished = false;
	}

	public static void GamePlay()
	{
		Started = true;
		Finished = false;
	}

	public static void GameOver()
	{
		Started = false;
		Finished  = true;
	}

	public static void TimePause()
	{
		Time.timeScale = 0;
	}

	public static void TimeRelease()
	{
		Time.timeScale = 1;
	}

	public static void UpdateVolume(float volume)
	{
		AudioListener.volume = volume;
	}

    public void ratepressed()
    {
        PlayerPrefs.SetInt("Rate", 0);
        RateUsPanel.SetActive(false);
        Application.OpenURL(rateuslink);
    }

    public void laterpressed()
    {
        RateUsPanel.SetActive(false);
    }

    public void nothankspressed()
    {
        PlayerPrefs.SetInt("Rate", 0);
        RateUsPanel.SetActive(false);
    }

    /// <summary>
    /// Shared play phase: Menu clears both flags, GamePlay sets only Started, and GameOver sets
    /// only Finished.
    /// </summary>
    public static bool Started;
	public static bool Finished;
}

[Serializable]
public class ScreenInfo
{
	/// <summary>
	/// name is the screen the entry applies to, and to is where a back press from it leads; the
	/// parent names and their exceptions feed SetActive.
	/// </summary>
	public string name;
	public string parentName;
	public string[] parentExceptions;

	public string to;
	public string toParentName;
	public string[] toParentExceptions;

}

[Serializable]
public class AdKey
{
	public string name;
	public string[] keys;
}

[Serializable]
public class Achievement
{
	public string id;
	public ParamType type;
	public string data;
	public string target;

	public string onSuccessValue;
	public ParamType onSuccessType;
	public string onSuccessData;
}
