/*
 * Shows the game over, pause and level complete panels in the game scene. Each one freezes play
 * with timeScale 0 and mutes audio, and Resume undoes the pause. Instance is set in Start so other
 * scripts can reach it. When the saved control scheme is steering, the steering wheel is turned
 * off while a panel is up and turned back on by Resume.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class GameOverAndCompleteHandler : MonoBehaviour {
    
    public GameObject GameOver;
    public GameObject PausePanel;
    public GameObject LevelComplete, PermissionPanelForMoreApps;
    public static GameOverAndCompleteHandler Instance;
	public GameObject timer;

	// Use this for initialization
	void Start () {
        Instance = this;
		// Ads are loaded up front, and each show below is followed by a load, so a later call has
		// one ready.
		AlratoAds.instance.LoadIntertisial();
		AlratoAds.instance.LoadVideoAd();
		AlratoAds.instance.LoadRewardedVideoAd();
	}
	
    public void GameOverFunc()
    {
		timer.gameObject.SetActive(false);
        Time.timeScale = 0;
        GameOver.gameObject.SetActive(true);
        showAd ();
        AudioListener.volume = 0;
        if (PlayerPrefs.GetString("control") == "steering")
        {
            RCCCarControllerV2.Instance.steeringWheelControl = false;
        }

    }

    public void PausePanelFunc()
	{
		timer.gameObject.SetActive(false);
        Time.timeScale = 0;
        PausePanel.gameObject.SetActive(true);
        AudioListener.volume = 0;
        if (PlayerPrefs.GetString("control") == "steering")
        {
            RCCCarControllerV2.Instance.steeringWheelControl = false;
        }
        AlratoAds.instance.ShowVideoAd();
        AlratoAds.instance.LoadVideoAd();
				
    }
    public void LevelCompleteFunc()
    {
        Time.timeScale = 0;
        LevelComplete.gameObject.SetActive(true);

        showAdRewarded ();
        AudioListener.volume = 0;
        if (PlayerPrefs.GetString("control") == "steering")
        {
            RCCCarControllerV2.Instance.steeringWheelControl = false;
        }
    }

    public void PermissionPanelForMoreAppsFunc()
    {
        PermissionPanelForMoreApps.SetActive(true);
    }

    public void RejectedPermissionPanelForMoreAppsFunc()
    {
        PermissionPanelForMoreApps.SetActive(false);
    }

    public void Resume()
    {
		// The timer is shown again only for levels below 16.
		if(PlayerPrefs.GetInt("Level") < 16){
			timer.gameObject.SetActive(true);
		}
        Time.timeScale = 1;
        Instance.PausePanel.gameObject.SetActive(false);
        // Volume is restored from the mute choice in CanvasPanelHandler rather than forced to 1.
        if (CanvasPanelHandler.mute == false)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }
        if (PlayerPrefs.GetString("control") == "steering")
        {
            RCCCarControllerV2.Instance.steeringWheelControl = true;
        }
    }

	private void showAd(){
		AlratoAds.instance.ShowIntertitial();
		AlratoAds.instance.LoadIntertisial();
	}

	private void showAdRewarded(){
		AlratoAds.instance.ShowRewardedVideoAd();
		AlratoAds.instance.LoadRewardedVideoAd();
	}
}
