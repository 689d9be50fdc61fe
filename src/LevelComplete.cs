using UnityEngine;

public class LevelComplete : MonoBehaviour {

    int progress, level;
	public GameObject timer;

	void Start()
    {
        progress = PlayerPrefs.GetInt("BussLevelCompleted", 1);
        level = PlayerPrefs.GetInt("Level");
    }


    /// <summary>
    /// Only the bus completes the level; other colliders are passed over.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<RCCCarControllerV2>() && col.GetComponent<RCCCarControllerV2>().speed < 2 && CityBusStop.BusOnStop == true)
        {
            // Queued once while the condition holds, so LevelCompleteFunc runs 12 seconds later.
            if (!IsInvoking("LevelCompleteFunc"))
            Invoke("LevelCompleteFunc", 12);

			timer.gameObject.SetActive(false);

        }
    }

    public void LevelCompleteFunc()
    {

        GameOverAndCompleteHandler.Instance.LevelCompleteFunc();

        // Progress only advances when replaying the highest unlocked level; for example level 3
        // with progress 3 saves 4.
        if (level == progress)
        {
            PlayerPrefs.SetInt("BussLevelCompleted", level += 1);
        }
    }
}
