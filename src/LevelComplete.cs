using UnityEngine;

public class LevelComplete : MonoBehaviour {

    int i, j;
	public GameObject timer;

	void Start()
    {
        i = PlayerPrefs.GetInt("BussLevelCompleted", 1);
        j = PlayerPrefs.GetInt("Level");
    }


    /// <summary>
    /// Assumes every collider here has RCCCarControllerV2; any other object throws.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<RCCCarControllerV2>().speed < 2 && CityBusStop.BusOnStop == true)
        {
            // Queued every physics step while the condition holds, so LevelCompleteFunc can run
            // several times after 12 seconds.
            Invoke("LevelCompleteFunc", 12);

			timer.gameObject.SetActive(false);

        }
    }

    public void LevelCompleteFunc()
    {

        GameOverAndCompleteHandler.Instance.LevelCompleteFunc();

        // Progress only advances when replaying the highest unlocked level; for example level 3
        // with progress 3 saves 4.
        if (j == i)
        {
            PlayerPrefs.SetInt("BussLevelCompleted", j += 1);
        }
    }
}
