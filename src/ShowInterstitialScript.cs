using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Requests one interstitial when the scene starts; no other is requested in that scene.
/// </summary>
public class ShowInterstitialScript : MonoBehaviour {
public string adUnitId = "ca-app-pub-3940256099942544/1033173712";
public static ShowInterstitialScript instance;
InterstitialAd interstitial;
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start () {
        interstitial = new InterstitialAd(adUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }
    public bool IsLoaded()
    {
        return interstitial.IsLoaded();
    }
    public void ShowInterstitialButtonClicked()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
