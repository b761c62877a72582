/*
 * Keeps one persistent Facebook sharing component that posts a link with a title, image and
 * description, and rewards the player for it. OpenFacebook shows the share dialog when a session
 * is valid and otherwise starts a login. The login's session-opened event calls OpenFacebook
 * again, so the dialog follows the login. A successful share adds coinReward to the PlayerPrefs
 * integer under the coinData key, marks PostedFacebook and raises PostSucceeded. When
 * rewardPerPost is false, only the first successful share is rewarded, and if it happens in the
 * GamePlay scene it also resumes the game.
 */
using Prime31;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FacebookIntegration : MonoBehaviour

{
    public static FacebookIntegration Instance = null;
    public string facebookTitle;
    public string description;
    public string iconURL;
    public string rateUsLink;

    //Optional for showing Reward Explanation

    public string coinData;
    public int coinReward;


    //Event Handler

    public event OnPostSucceededEventHandler PostSucceeded;

    protected virtual void OnPostSucceeded()
    {
        PostSucceeded?.Invoke(this, EventArgs.Empty);
    }

    public bool rewardPerPost;

    void Awake() {
        // The first instance survives scene loads, and any later copy destroys its own GameObject,
        // so Instance keeps pointing at the first one.
        if (Instance)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;

        }
    }

    void Start() {

        FacebookAndroid.init(true);
     
        FacebookManager.loginFailedEvent += FacebookManager_loginFailedEvent;
        FacebookManager.sessionOpenedEvent += FacebookManager_sessionOpenedEvent;
        FacebookManager.shareDialogSucceededEvent += FacebookManager_shareDialogSucceededEvent;
        FacebookManager.shareDialogFailedEvent += FacebookManager_shareDialogFailedEvent;



        
    }

    // OpenFacebook() is method that must be called by this gameobject in OnClick() method of your button
    public void OpenFacebook() {

        if (FacebookAndroid.isSessionValid())
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("contentURL", rateUsLink);
            param.Add("title", facebookTitle);
            param.Add("imageURL", iconURL);
            param.Add("description", description);

            FacebookAndroid.showFacebookShareDialog(param);
            
        }
        else
        {
            FacebookAndroid.loginWithReadPermissions(new[] { "email", "user_birthday", "user_friends" });
        }


    }

    void FacebookManager_loginFailedEvent(P31Error error) { }

    void FacebookManager_sessionOpenedEvent()
    {
       
        OpenFacebook();
          }



    void FacebookManager_shareDialogSucceededEvent(string error)
    {

        // With rewardPerPost false, a share made after PostedFacebook exists returns with no
        // reward. The first one, made in the GamePlay scene, disables the share-to-continue button
        // on the Game Over panel and continues play.
        if (!rewardPerPost)
        {
            if (!PlayerPrefs.HasKey("PostedFacebook"))
            {
                Scene currentScene = SceneManager.GetActiveScene();
                string sceneName = currentScene.name;
                if (sceneName == GameScreen.GamePlay)
                {
                    Market.GetChild(GameScreen.GameOver, "Continue_withFacebookShare").GetComponent<Button>().interactable = false;
                    GameObject.Find(GameScreen.GamePlay).GetComponent<GamePlay>().Continue_GamePlay();
                }
            }
            else
            {
                return;
            }

        }

        // Example: coinReward 50 and a stored 120 give 170, and a missing coinData key reads as 0.
        PlayerPrefs.SetInt(coinData, PlayerPrefs.GetInt(coinData) + coinReward);
        PlayerPrefs.SetInt("PostedFacebook", 1);
        OnPostSucceeded();
    }

  
    void FacebookManager_shareDialogFailedEvent(P31Error error) { }

        


}
