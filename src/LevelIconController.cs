/*
 * Unlocks one level button when its level is at most the saved BussLevelCompleted, which defaults
 * to 1. For example, progress 3 enables levels 1 to 3 and hides the first child of each.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIconController : MonoBehaviour {

    public int level;

    public static bool OnlyOnce = true;

    int progress;
    // Use this for initialization
    void Start()
    {
        // If OnlyOnce is false, progress stays 0 and no level above 0 unlocks.
        if(OnlyOnce == true)
        progress = PlayerPrefs.GetInt("BussLevelCompleted", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (level <= progress)
        {
            GetComponent<Button>().enabled = true;
            if (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            GetComponent<Button>().enabled = false;
        }
    }
}
