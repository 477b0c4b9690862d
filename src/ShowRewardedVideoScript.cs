/*
 * Keeps one rewarded ad ready: Start loads one, and each close loads a fresh ad with its own
 * handlers. ShowRewardedVideo stores the tag before showing, so the reward handler lowers
 * PlayerPrefs "vid"+tag by one; for example, tag "2" turns vid2 from 3 to 2. The button method
 * passes an empty tag, which changes nothing. instance keeps the first script to wake.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Keeps one rewarded video loaded. A video tagged with a bike index takes one off "vid"+index when
/// it pays its reward.
/// </summary>
public class ShowRewardedVideoScript : MonoBehaviour {
public string adUnitId = "ca-app-pub-3940256099942544/5224354917";
public static ShowRewardedVideoScript instance;
RewardedAd rewardedAd;
string videotag = string.Empty;
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start () {
        RequestRewardedVideo();
    }
    void RequestRewardedVideo()
    {
        rewardedAd = new RewardedAd(adUnitId);
        rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
        rewardedAd.OnAdClosed += HandleRewardedAdClosed;
        rewardedAd.LoadAd(new AdRequest.Builder().Build());
    }
    public void ShowRewardedVideo(string tag)
    {
        videotag = tag;
        if (rewardedAd.IsLoaded())
        {
            rewardedAd.Show();
        }
    }
    public void ShowRewardedVideoButtonClicked()
    {
        ShowRewardedVideo(string.Empty);
    }
    void HandleUserEarnedReward(object sender, Reward args)
    {
        if (videotag != string.Empty)
        {
            PlayerPrefs.SetInt("vid" + videotag, PlayerPrefs.GetInt("vid" + videotag) - 1);
        }
    }
    void HandleRewardedAdClosed(object sender, EventArgs args)
    {
        RequestRewardedVideo();
    }
}
