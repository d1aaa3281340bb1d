/*
 * Switches scenes. GoToScene stores the target window and stage in static Constants fields, then
 * loads the UI scene unless the target is Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseManager : MonoBehaviour
{
    protected BaseManager()
    {
    }

    public void GoToScene(Constants.Window window, Constants.Stage stage)
    {
        Constants.defaultWindow = window;
        Constants.defaultStage = stage;

        if (window != Constants.Window.Game)
        {
            SceneManager.LoadScene("UI");
        }
    }

    public void GoFight(string level)
    {
        SceneManager.LoadScene(level);
    }

    public void RestartScene()
    {
        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("LoadScene", LoadSceneMode.Single);
    }
}
