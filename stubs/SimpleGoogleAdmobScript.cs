// Stand-in for the AdMob plug-in's script, which needs a phone and the ad network: an ad shows
// only after a load, and closes at once.
using System;
using UnityEngine;

public class SimpleGoogleAdmobScript : MonoBehaviour
{
	public static SimpleGoogleAdmobScript Instance;

	public event EventHandler AdCompleted;
	public event EventHandler RewardedVideoCompleted;

	bool interstitialLoaded, videoLoaded;

	void Awake()
	{
		Instance = this;
	}

	public void ShowBanner() => Debug.Log("Ad: banner shown");
	public void HideBanner() => Debug.Log("Ad: banner hidden");
	public void LoadInterstitial() => interstitialLoaded = true;
	public void LoadRewardedVideo() => videoLoaded = true;

	public void ShowInterstitial()
	{
		if (!interstitialLoaded)
			return;
		interstitialLoaded = false;
		Debug.Log("Ad: interstitial shown and closed");
		AdCompleted?.Invoke(this, EventArgs.Empty);
	}

	public void ShowRewardedVideo()
	{
		if (!videoLoaded)
			return;
		videoLoaded = false;
		Debug.Log("Ad: rewarded video watched");
		RewardedVideoCompleted?.Invoke(this, EventArgs.Empty);
	}
}
