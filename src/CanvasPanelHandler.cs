/*
 * Drives the main menu scene: panel switching, the sound toggle, the control scheme choice and a
 * three-bus carousel. The field counter, from 1 to 3, is the carousel position. nextBus and
 * PrevBus wrap it, Update redraws the matching bus and characteristics every frame and gates
 * selection on BussLevelCompleted, and selectBuss saves it. Choices are kept either as PlayerPrefs
 * keys (Level, BusSelected, control) or, for levelPanelOn and mute, as static fields that last
 * across scene loads but are never written to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasPanelHandler : MonoBehaviour {


    public GameObject MainMenu , LevelSelection , loadingPanel , settingPanel , busSelectionPanel, PermissionPanelForMoreApps;
    /// <summary>
    /// Set in Start; ButtonScript reaches settings and busSelectionPanel through it.
    /// </summary>
    public static CanvasPanelHandler Instance;
    public Toggle soundToggle;
    public GameObject buttons, steering , tilt;
    public Sprite toggleOn, toggleoff;
    public GameObject[] charactertics, busses;
    public GameObject bussParent, selectBusButton;

    public Text[] bussStatus;

    public static bool levelPanelOn , mute;
    private Color32 selectedColor, unSelectedColor;

    int counter;
 
    void Start()
    {
        Instance = this;
        Time.timeScale = 1;
        if (levelPanelOn == false)
        {
            MainMenu.gameObject.SetActive(true);
        }
        else
        {
            LevelSelection.gameObject.SetActive(true);
        }

        selectedColor = new Color32(255, 180, 0, 255);
        unSelectedColor = new Color32(255, 255, 255, 255);


        counter = 1;


		
		// mute starts false, so sound is on until OnSoundToggle turns it off. Volume, the toggle
		// sprite and isOn are re-synced to it on every load.
		if (mute == false)
        {
            AudioListener.volume = 1f;
            soundToggle.GetComponentInChildren<Image>().sprite = toggleOn;
            soundToggle.isOn = true;
        }
        else
        {
            AudioListener.volume = 0f;
            soundToggle.GetComponentInChildren<Image>().sprite = toggleoff;
            soundToggle.isOn = false;
        }

		AlratoAds.instance.LoadVideoAd();
	}
	void Update()
    {

        if (counter == 1)
        {
            charactertics[0].SetActive(true);
            charactertics[1].SetActive(false);
            charactertics[2].SetActive(false);

            busses[0].SetActive(true);
            busses[1].SetActive(false);
            busses[2].SetActive(false);

            selectBusButton.SetActive(true);
        }

        else if (counter == 2)
        {
            charactertics[0].SetActive(false);
            charactertics[1].SetActive(true);
            charactertics[2].SetActive(false);

            busses[0].SetActive(false);
            busses[1].SetActive(true);
            busses[2].SetActive(false);

            // Bus 2 unlocks at BussLevelCompleted 4 and bus 3 at 8. For example, a value of 5 lets
            // bus 2 be selected but hides the select button for bus 3. bussStatus[0] labels bus 2
            // and bussStatus[1] labels bus 3.
            if (PlayerPrefs.GetInt("BussLevelCompleted") < 4)
            {
                selectBusButton.SetActive(false);
            }

            else
            {
                selectBusButton.SetActive(true);
                bussStatus[0].text = "Unlocked";
            }
        }

        else if (counter == 3)
        {
            charactertics[0].SetActive(false);
            charactertics[1].SetActive(false);
            charactertics[2].SetActive(true);

            busses[0].SetActive(false);
            busses[1].SetActive(false);
            busses[2].SetActive(true);

            if (PlayerPrefs.GetInt("BussLevelCompleted") < 8)
            {
                selectBusButton.SetActive(false);
            }

            else
            {
                selectBusButton.SetActive(true);
                bussStatus[1].text = "Unlocked";
            }
        }
    }
    public void PlayLevel(int level)
    {
        // Level is read in the game scene by BusStop and GameOverAndCompleteHandler. This method
        // itself only swaps panels and loads no scene.
        PlayerPrefs.SetInt("Level", level);

        LevelSelection.SetActive(false);
        loadingPanel.SetActive(true);

        
    }

    public void mainMenu()
    {

        LevelSelection.SetActive(false);
        settingPanel.SetActive(false); busSelectionPanel.SetActive(false); loadingPanel.SetActive(false); bussParent.SetActive(false);
        MainMenu.SetActive(true);
    }

    public void settings()
    {
        settingPanel.SetActive(true);
        // Setting the Animator bool off to false shows the panel. settingsClose sets it to true
        // but leaves the object active.
        settingPanel.GetComponent<Animator>().SetBool("off", false);
    }

    public void settingsClose()
    {
        settingPanel.GetComponent<Animator>().SetBool("off", true);
    }


    public void OnSoundToggle(bool value)
    {
        if (value)
        {
            soundToggle.GetComponentInChildren<Image>().sprite = toggleOn;
            AudioListener.volume = 1;
            mute = false;
        }
        else
        {
            soundToggle.GetComponentInChildren<Image>().sprite = toggleoff;
            AudioListener.volume = 0;
            mute = true;
        }
    }

    public void buttonControl()
    {
        // GameOverAndCompleteHandler compares control with "steering" to turn the steering wheel
        // off and on.
        PlayerPrefs.SetString("control" , "button");
        buttons.GetComponent<Image>().color = selectedColor;
        tilt.GetComponent<Image>().color = unSelectedColor;
        steering.GetComponent<Image>().color = unSelectedColor;
    }
    public void SteeringControl()
    {
        PlayerPrefs.SetString("control", "steering");
        buttons.GetComponent<Image>().color = unSelectedColor;
        tilt.GetComponent<Image>().color = unSelectedColor;
        steering.GetComponent<Image>().color = selectedColor;
    }
    public void TiltControl()
    {
        PlayerPrefs.SetString("control", "tilt");
        buttons.GetComponent<Image>().color = unSelectedColor;
        tilt.GetComponent<Image>().color = selectedColor;
        steering.GetComponent<Image>().color = unSelectedColor;
    }

    public void nextBus()
    {
        // Wraps from 3 back to 1.
        if(counter < 3)
        {
            counter++;
        }

        else
        {
            counter = 1;
        }
    }
    public void PrevBus()
    {
        // Wraps from 1 to 3.
        if (counter > 1)
        {
            counter--;
        }

        else
        {
            counter = 3;
        }
    }

    public void selectBuss()
{
        // Stores 1, 2 or 3, matching the bus that Update is showing.
        PlayerPrefs.SetInt("BusSelected", counter);

        busSelectionPanel.SetActive(false);
        bussParent.SetActive(false);
        LevelSelection.SetActive(true);

        AlratoAds.instance.ShowVideoAd();
        AlratoAds.instance.LoadVideoAd();
    }

    ///New Function for more apps panel confirmation


    public void PermissionPanelForMoreAppsFunc()
    {
        PermissionPanelForMoreApps.SetActive(true);
    }

    public void RejectedPermissionPanelForMoreAppsFunc()
    {
        PermissionPanelForMoreApps.SetActive(false);
    }

}
