/*
 * UI button handlers that reload scenes, open store pages, show the bus selection panel and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonScript : MonoBehaviour {

    public GameObject busParent;

    public void Restart()
    {
        // Pause, game over and level complete all set timeScale to 0, so it is restored before the
        // reload.
        UnityEngine.Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void MainMenu()
    {
        // CanvasPanelHandler.Start reads levelPanelOn after the load: false opens the main menu,
        // true opens level selection.
        CanvasPanelHandler.levelPanelOn = false;
        SceneManager.LoadScene("MainMenu");
    }
    public void Next()
    {
        CanvasPanelHandler.levelPanelOn = true;
        SceneManager.LoadScene("MainMenu");
    }
    public void RateUs()
        {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivinggame");
    }

    public void Play()
    {
        CanvasPanelHandler.Instance.busSelectionPanel.gameObject.SetActive(true);
        // Shows the bus carousel that CanvasPanelHandler.Update drives.
        busParent.SetActive(true);

    }
    public void Setting()
    {
        CanvasPanelHandler.Instance.settings();
    }
    public void MoreApps()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
    }
    public void Quit()
    {
		UnityEngine.Application.Quit();
	}
}
