/*
 * Shows a loading bar while a scene loads in the background, with the progress faked rather than
 * read from the load: percentage rises by a random 5 to 30 per second. The first visible Update
 * starts the load with scene activation held back. The scene is let in only once percentage
 * reaches 100. Pause and Release gate all of this through showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    public string sceneName;

    private AsyncOperation async;
    private bool loadStarted;
    private float time;
    private float percentage;
    public bool showing = true;

    public Text loadingText;
    public Image loadingBar;

    //called when loading process is done
    public void Pause()
    {
    	showing = false;
    }

    public void Release()
    {
    	showing = true;
    }

	void Update()
	{
		if(gameObject.activeSelf && showing)
		{
			// Time scale is forced to 1 because deltaTime drives the faked progress, which would
			// never advance at 0.
			if(Time.timeScale != 1)
			{
				Time.timeScale = 1;
			}

			loadingBar.fillAmount = percentage / 100.0f;

			if(loadingText)
			{
				loadingText.text = ((int)percentage) + " %";	
			}

			if(!loadStarted)
			{
				StartCoroutine (BeginLoading (sceneName));
				loadStarted = true;
			}

			if(loadStarted)
			{
				if(percentage < 100)
				{
					percentage += Random.Range (5f, 30f) * Time.deltaTime;
				}
				else
				{
					percentage = 100;
				}

				StartCoroutine (EndLoading());
			}
		
		}
	}

	//called to load the scene
    IEnumerator BeginLoading(string levelName)
    {
        async = Application.LoadLevelAsync(levelName);
        async.allowSceneActivation = false;
        yield return async;
    }

    //release the scene loading
    IEnumerator EndLoading()
    {
    	yield return new WaitForSeconds (0.1f);
    	yield return new WaitForSeconds (0.3f);

    	if(async != null)
    	{
    		if(percentage >= 100)
    		{
        		async.allowSceneActivation = true;
    		}
    	}    	
    }

    public float GetProgress()
	{
		return percentage;
	}

}
