// Stand-in for the ad service: it shows no ad and gates nothing, it only prints each call.
using UnityEngine;

public class AlratoAds : MonoBehaviour {

    public static AlratoAds instance;

    public AlratoAds()
    {
        instance = this;
    }

    public void LoadVideoAd() { print("ad: LoadVideoAd"); }
    public void ShowVideoAd() { print("ad: ShowVideoAd"); }
    public void LoadIntertisial() { print("ad: LoadIntertisial"); }
    public void ShowIntertitial() { print("ad: ShowIntertitial"); }
    public void LoadRewardedVideoAd() { print("ad: LoadRewardedVideoAd"); }
    public void ShowRewardedVideoAd() { print("ad: ShowRewardedVideoAd"); }
}
