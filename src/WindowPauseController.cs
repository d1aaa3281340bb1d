using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

/// <summary>
/// The settings window of the menu and the pause window of a fight, loaded once per scene from
/// Resources "UI/PauseWindow". It holds the inverse stick setting.
/// </summary>
public class WindowPauseController : MonoBehaviour
{
    static WindowPauseController instance = null;
    static Action onClosed = null;

    bool initialized = false;
    bool inMenu = true;

    Text head;
    Text inverseText;
    GameObject hangarButton;
    GameObject restartButton;

    void Awake()
    {
        // A window placed in the scene registers itself and starts hidden, as TopPanel does.
        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// In the menu only the settings show; in a fight the window also leads back to the hangar
    /// and restarts the mission. onClosed runs whenever the window closes.
    /// </summary>
    public static void Show(Action onClosed = null, bool inMenu = true)
    {
        if (instance == null)
        {
            instance = FindObjectOfType<WindowPauseController>();
            if (instance == null)
            {
                var res = (GameObject)Instantiate(Resources.Load("UI/PauseWindow"));
                res.name = "PauseWindow";
                instance = res.GetComponent<WindowPauseController>();
            }
        }
        WindowPauseController.onClosed = onClosed;
        instance.Open(inMenu);
    }

    /// <summary>
    /// Whether the stick works inverted (pulling back lifts the nose); saved in the prefs.
    /// </summary>
    public static bool IsInverse()
    {
        return PlayerPrefs.GetInt("inverse") == 1;
    }

    void Init()
    {
        if (initialized)
            return;
        initialized = true;

        head = gameObject.getChildGameObject("pause_head").GetComponent<Text>();
        inverseText = gameObject.getChildGameObject("pause_inverse_text").GetComponent<Text>();
        hangarButton = gameObject.getChildGameObject("pause_hangar");
        restartButton = gameObject.getChildGameObject("pause_restart");

        gameObject.getChildGameObject("pause_inverse").GetComponent<Button>().onClick.AddListener(ToggleInverse);
        gameObject.getChildGameObject("pause_close").GetComponent<Button>().onClick.AddListener(Close);
        hangarButton.GetComponent<Button>().onClick.AddListener(GoHangar);
        restartButton.GetComponent<Button>().onClick.AddListener(Restart);
        hangarButton.getChildGameObject("pause_hangar_text").GetComponent<Text>().text = Localizator.s("return_hangar");
        restartButton.getChildGameObject("pause_restart_text").GetComponent<Text>().text = Localizator.s("restart");
    }

    void Open(bool inMenu)
    {
        Init();
        this.inMenu = inMenu;
        head.text = Localizator.s(inMenu ? "settings" : "pause");
        ShowInverse();
        ShowButtons();
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Hides the hangar and restart buttons, e.g. while a tutorial points at the settings.
    /// </summary>
    public void HideButtons()
    {
        hangarButton.SetActive(false);
        restartButton.SetActive(false);
    }

    public void ShowButtons()
    {
        hangarButton.SetActive(!inMenu);
        restartButton.SetActive(!inMenu);
    }

    void ShowInverse()
    {
        inverseText.text = Localizator.s("inverse") + ": " + Localizator.s(IsInverse() ? "on" : "off");
    }

    void ToggleInverse()
    {
        SoundManager.Play("click");
        PlayerPrefs.SetInt("inverse", IsInverse() ? 0 : 1);
        PlayerPrefs.Save();
        ShowInverse();
        Analytics.LogEvent("settings_inverse", new System.Collections.Generic.Dictionary<string, object>() {
            {"inverse", IsInverse().ToString()}
        });
    }

    void Close()
    {
        SoundManager.Play("click");
        gameObject.SetActive(false);
        // Cleared before the call, so a callback that opens the window again keeps its own.
        Action closed = onClosed;
        onClosed = null;
        if (closed != null)
            closed();
    }

    void GoHangar()
    {
        Close();
        WorldManager.instance.GoHangar();
    }

    void Restart()
    {
        Close();
        WorldManager.instance.RestartScene();
    }
}
