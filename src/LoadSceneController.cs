using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The script of the "LoadScene" scene, which the menu and a restart go through: it loads the
/// chosen mission's scene.
/// </summary>
public class LoadSceneController : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene(Constants.missionScenes[Constants.currentScene]);
    }
}
