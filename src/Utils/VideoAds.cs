using System;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Single persistent instance that loads and shows the rewarded video; a watched video
	/// continues the run.
	/// </summary>
	public class VideoAds : MonoBehaviour
	{
		public static VideoAds instance;

		void Awake()
		{
			if (instance)
			{
				Destroy(gameObject);
			}
			else
			{
				DontDestroyOnLoad(gameObject);
				instance = this;
			}
		}

		void Start()
		{
			SimpleGoogleAdmobScript.Instance.RewardedVideoCompleted += VideoCompleted;
		}

		public void loadad()
		{
			SimpleGoogleAdmobScript.Instance.LoadRewardedVideo();
		}

		public void showad()
		{
			SimpleGoogleAdmobScript.Instance.ShowRewardedVideo();
		}

		void VideoCompleted(object sender, EventArgs e)
		{
			GameObject.Find(GameScreen.GamePlay).GetComponent<GamePlay>().Continue_GamePlay();
		}
	}
}
