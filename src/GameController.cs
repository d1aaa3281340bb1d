/*
 * Drives the menu scene. Awake registers the static instance, sets player defaults, finds or
 * creates the ad SDK object and initialises analytics; Start fetches the WindowsManager and starts
 * the menu music. Button handlers play a click, log a per-stage analytics event, move between
 * stages and call ShowAd. Next and Back also update tutorial progress, which is stored in
 * PlayerPrefs under "tutor". Escape quits from the main window and acts as Back elsewhere.
 */
using UnityEngine;
using Dordevel;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{

    public WindowsManager windows;
    public TutorialHighlight tutorial;
    public TutorController tutor;

    public GiftManager gifts;

    /// <summary>
    /// Set in Awake; Next and Back reach the tutorial through it.
    /// </summary>
    public static GameController instance = null;

    public DordevelAds wazzapsAds { get; private set; }
    private GameObject wazzapsPrefab;

    private int countAd = 0;

    void Awake()
    {
        instance = this;

        PlayerInfo.SetDefaults();
        // The SDK object is looked up by name first, so a copy already in the scene is reused.
        // Otherwise the prefab is loaded from Resources and renamed, so later lookups find it.
        wazzapsPrefab = GameObject.Find("UnityDordevelSDKPlugin");
        if (wazzapsPrefab == null)
        {
            wazzapsPrefab = Instantiate(Resources.Load("DordevelSDK/UnityDordevelSDKPlugin") as GameObject);
            wazzapsPrefab.name = "UnityDordevelSDKPlugin";
        }
        wazzapsAds = wazzapsPrefab.GetComponent<DordevelAds>();

        Analytics.Init();

        gifts = GetComponent<GiftManager>();
    }

    public GameObject rateWindow;

    // Use this for initialization
    void Start()
    {
        // windows is assigned here, after Awake, so the handlers that use it rely on Start having
        // run.
        windows = GetComponent<WindowsManager>();

        SoundManager.Play("menu_music", true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (WindowsManager.currentWindow == Constants.Window.Main)
            {
                Application.Quit();
            }
            else
            {
                Back();
            }

        }
    }

    public void StartGame()
    {
        SoundManager.Play("click");

        windows.ShowWindow(Constants.Window.Main);
        windows.ShowStage(true);

        ShowAd();
    }

    public void MoreGames()
    {
        SoundManager.Play("click");

        Application.OpenURL("market://search?q=Selrarel");
    }

    public void Next()
    {
        SoundManager.Play("click");

        ShowAd();

        switch (WindowsManager.currentStage)
        {
            case Constants.Stage.Hangar:
                Analytics.LogEvent("drone_next");
                break;
            case Constants.Stage.Weapon:
                Analytics.LogEvent("weapon_next");
                break;
            case Constants.Stage.Mission:
                Analytics.LogEvent("mission_next");
                break;
        }


        // Once currentTutor reaches maxTutor, Next only advances the stage. Otherwise the stage
        // still advances, and at step 5 the tutorial is closed and marked finished by storing
        // maxTutor both in PlayerPrefs and in memory.
        if (instance.tutor.currentTutor >= instance.tutor.maxTutor)
        {
            windows.ShowStage(true);
        }
        else
        {
            windows.ShowStage(true);
            switch (instance.tutor.currentTutor)
            {
                case 5:
                    tutor.Close(false);
                    PlayerPrefs.SetInt("tutor", instance.tutor.maxTutor);
                    instance.tutor.currentTutor = instance.tutor.maxTutor;
                    Analytics.LogEvent("tutorial_5");
                    break;
            }
        }
    }

    public void Back()
    {
        SoundManager.Play("click");

        ShowAd();

        // Leaving while the tutorial is visible abandons it: ammo is reset, and progress goes back
        // to 0 in PlayerPrefs and to 1 in memory.
        if (tutor.gameObject.activeSelf)
        {
            tutor.Close(true);
            PlayerInfo.ResetAmmo();
            PlayerPrefs.SetInt("tutor", 0);
            instance.tutor.currentTutor = 1;
        }
        switch (WindowsManager.currentStage)
        {
            case Constants.Stage.Hangar:
                Analytics.LogEvent("drone_back");
                break;
            case Constants.Stage.Weapon:
                Analytics.LogEvent("weapon_back");
                break;
            case Constants.Stage.Mission:
                Analytics.LogEvent("mission_back");
                break;

        }


        windows.ShowStage(false);
    }

    public void ShowShopMoney()
    {
        SoundManager.Play("click");

        ShopWindow.ShowMoney();

        ShowAd();
    }

    public void ShowShopPremium()
    {
        SoundManager.Play("click");

        ShopWindow.ShowPremium();

        ShowAd();
    }

    public void ShowShopFuel()
    {
        SoundManager.Play("click");

        ShopWindow.ShowFuel();

        ShowAd();
    }

    public void ShowSettings()
    {
        WindowPauseController.Show();
    }

    /// <summary>
    /// The counter grows only while aads is enabled. Every 6th call shows the Dordevel ad if one is
    /// ready. Otherwise every 3rd call shows aads, so calls 3 and 9 show aads, and call 6 falls
    /// back to aads when no Dordevel ad is ready.
    /// </summary>
    public void ShowAd()
    {
        if (ShopWindow.instance.aads.IsEnabled())
        {
            countAd++;
            if (countAd % 6 == 0)
            {
                if (wazzapsAds.isAdReady)
                {
                    DordevelAds.ShowAd();
                    return;
                }
            }

            if (countAd % 3 == 0) ShopWindow.instance.aads.Show();
        }
    }

    public void CloseRate()
    {
        rateWindow.SetActive(false);

    }

    public void RateNow()
    {
        CloseRate();
        Application.OpenURL("market://details?id=com.selrarel.air.drone");
        // The 200 money reward is granted as soon as the store page is opened, and SetValues then
        // refreshes the labels.
        PlayerInfo.Add(PlayerInfo.Param.Money, 200);
        ShopWindow.instance.buyer.SetValues();
    }

    public void ShowRate()
    {
        rateWindow.SetActive(true);
    }
}
