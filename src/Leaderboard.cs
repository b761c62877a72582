/*
 * Keeps one persistent Google Play Games helper that submits the saved score and the rounded
 * highest distance to two leaderboards, then opens the leaderboard view. When the player is not
 * signed in, openLeaderboard authenticates first and uses show_leaderboard to carry the request
 * through the authentication event. A value is submitted only when it beats the last one recorded
 * in PlayerPrefs. The success event updates that record and opens the view if a request is
 * pending.
 */
using Prime31;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Leaderboard : MonoBehaviour
{

    public string leaderboard_id;
    public string leaderboard_id2;

    public static Leaderboard instance;


    

    #region MonoBehaviour


    bool show_leaderboard;
    public string error;
    void Start()
    {
        if (instance)
        {
            print("if");
            Destroy(gameObject);
        }
        else
        {
            print("else");
            // An exception during setup is stored as text in error rather than propagated, and it
            // also skips the DontDestroyOnLoad call.
            try
            {
                instance = this;
                GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
                GPGManager.authenticationFailedEvent += authenticationFailedEvent;
                GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
                GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;

                PlayGameServices.authenticate();

                show_leaderboard = false;
                if (!PlayerPrefs.HasKey("last_leader_score"))
                {
                    PlayerPrefs.SetInt("last_leader_score", 0);
                }

                if (!PlayerPrefs.HasKey("last_leader_meters"))
                {
                    PlayerPrefs.SetInt("last_leader_meters", 0);
                }
                DontDestroyOnLoad(gameObject);
            }
            catch (Exception e)
            {
                error = e.ToString();
            }
        }
    }

    public void openLeaderboard()
    {
        print("open");
        if (PlayGameServices.isSignedIn())
        {
            submit_score();
        }
        else
        {
            show_leaderboard = true;
            PlayGameServices.authenticate();
        }
    }

    void submit_score()
    {
        show_leaderboard = true;
        if (PlayerPrefs.GetInt("Score") > PlayerPrefs.GetInt("last_leader_score")){
            PlayGameServices.submitScore(leaderboard_id, PlayerPrefs.GetInt("Score"), "");
        }
         
        // Example: a highest distance of 123.6 rounds to 124, so against a stored 120 it is
        // submitted and the view opens from the success event; otherwise the view opens at once.
        if (Mathf.RoundToInt(Variable.GetHighestDistance()) > PlayerPrefs.GetInt("last_leader_meters"))
        {
            PlayGameServices.submitScore(leaderboard_id2,  Mathf.RoundToInt(Variable.GetHighestDistance()), "");
        }
        else
        {
            PlayGameServices.showLeaderboards();
            show_leaderboard = false;
        }
       
    }

    void authenticationSucceededEvent(string param)
    {
        // The flag is cleared before submit_score, which sets it again, so one pending request
        // leads to one submission pass.
        if (show_leaderboard)
        {
            show_leaderboard = false;
            submit_score();
        }

    }

    void authenticationFailedEvent(string error)
    {
        show_leaderboard = false;
    }

    void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
    {
        if (leaderboardId == leaderboard_id)
        {
            PlayerPrefs.SetInt("last_leader_score", PlayerPrefs.GetInt("Score"));
        }
        if (leaderboardId == leaderboard_id2)
        {
            PlayerPrefs.SetInt("last_leader_meters", Mathf.RoundToInt(Variable.GetHighestDistance()));
        }
        // Whichever submission succeeds first while a request is pending opens the view and clears
        // the flag.
        if (show_leaderboard)
        {
            PlayGameServices.showLeaderboards();
            show_leaderboard = false;
        }
    }
    void submitScoreFailedEvent(string leaderboardId, string error)
    {
        Debug.Log("report Score Failed Event: " + error);
    }
    #endregion


}
