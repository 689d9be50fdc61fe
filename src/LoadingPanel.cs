using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On the loading panel that CanvasPanelHandler.PlayLevel shows; loads the game scene.
/// </summary>
public class LoadingPanel : MonoBehaviour {

    void Start()
    {
        SceneManager.LoadScene("GamePlay");
    }
}
