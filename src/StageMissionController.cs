/*
 * Mission-select tab of the main menu: it binds buttons named mission1, mission2 and so on, marks
 * one mission as selected and fills the shared header with its name, task and state. Show restyles
 * the main window for this tab, calls MissionList.SetDefaults and rebinds the buttons, then
 * selects the last opened mission at once or, while the tutorial runs, one frame later with
 * tutorial step 5 hints. ClickMission stores the choice in Constants.currentScene and redraws
 * every mission point: the selected one gets an active sprite, the rest get ready, locked or
 * completed sprites through ResetViews. Hide returns the tab title to its inactive look.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Dordevel;

public class StageMissionController : IWindow
{
    GameObject[] missionList;
    public override void Init()
    {
        InitViews();
    }

    void InitViews()
    {
        // Buttons are found by name, mission1 for index 0, so the window needs a child for each
        // mission MissionList counts.
        missionList = new GameObject[MissionList.GetCount()];
        for (int i = 0; i < MissionList.GetCount(); i++)
        {

            missionList[i] = gameObject.getChildGameObject("mission" + (i + 1));
            // Show runs this again: the earlier listener goes, so a click calls ClickMission once.
            missionList[i].GetComponent<Button>().onClick.RemoveAllListeners();
            // The argument only has to be non-negative here; with startClick false, ClickMission
            // reads the mission from the clicked button's name.
            missionList[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickMission(i);
            });

        }




    }

    /// <summary>
    /// reset redraws every point with its idle sprite and selects nothing; startClick means
    /// missionNum is already the index, as from Show or Wt. A negative missionNum leaves
    /// currentScene as it was and, matching no index, resets every point.
    /// </summary>
    private void ClickMission(int missionNum, bool reset = false, bool sound = true, bool startClick = false)
    {
        if (missionNum >= 0)
        {
            if (!startClick)
            {
                // The digits of the selected object's name give the number: mission12 becomes 12,
                // then index 11. int.Parse throws on a name with no digits, so button names must
                // keep their number.
                string missionName = EventSystem.current.currentSelectedGameObject.name;
                int missionNumber = int.Parse(Regex.Replace(missionName, "[^0-9]", string.Empty));
                missionNum = missionNumber - 1;
            }
            Constants.currentScene = missionNum;
        }
        for (int i = 0; i < MissionList.GetCount(); i++)
        {
            if (reset)
            {
                ResetViews(i);
            }
            else
            {
                if (missionNum == i)
                {
                    if (sound)
                    {
                        SoundManager.Play("click");
                    }
                    // Next is shown first and hidden again below if the chosen mission is locked.
                    WindowMainController.instance.ButtonNext.SetActive(true);
                    
                    // After the tutorial the mission panel replaces the general text; during it,
                    // step 5 hints and the tutor_ui_5 text are shown instead of mission details.
                    if (GameController.instance.tutor.currentTutor >= GameController.instance.tutor.maxTutor)
                    {
                        WindowMainController.instance.GeneralTextMission.SetActive(true);
                        WindowMainController.instance.GeneralText.SetActive(false);
                        WindowMainController.instance.GeneralMissionText.StartText(MissionList.GetName(i));
                        WindowMainController.instance.GeneraTaskText.StartText(MissionList.GetDescr(i));
                        switch (MissionList.GetState(i))
                        {
                            case MissionList.MissionState.Open:
                                {
                                    WindowMainController.instance.GeneralStateText.StartText(Localizator.s("mission_fight"));
                                    WindowMainController.instance.GeneralStateText.GetComponent<Text>().color = WindowMainController.instance.MissionOpenColor;
                                }
                                break;
                            case MissionList.MissionState.Completed:
                                {
                                    WindowMainController.instance.GeneralStateText.StartText(Localizator.s("mission_completed"));
                                    WindowMainController.instance.GeneralStateText.GetComponent<Text>().color = WindowMainController.instance.MissionCompletedColor;
                                }
                                break;
                            case MissionList.MissionState.Locked:
                                {
                                    WindowMainController.instance.GeneralStateText.StartText(Localizator.s("mission_lock"));
                                    WindowMainController.instance.GeneralStateText.GetComponent<Text>().color = WindowMainController.instance.MissionLockColor;
                                }
                                break;
                        }

                    }
                    else
                    {
                        WindowMainController.instance.GeneralTextMission.SetActive(false);
                        WindowMainController.instance.GeneralText.SetActive(true);

                        GameController.instance.tutor.Close();
                        GameController.instance.tutor.Show(5, WindowMainController.instance.gameObject, "main_img", new Vector2(1, 1), new Vector2(-100, 0));
                        GameController.instance.tutor.Show(5, WindowMainController.instance.gameObject, "main_left_bottom", new Vector2(1, 1), new Vector2(-100, 0));
                        GameController.instance.tutor.Show(5, WindowMainController.instance.gameObject, "button_next", new Vector2(1.5f, 1), new Vector2(1165, -600));

                       

                        WindowMainController.instance.GeneralText.GetComponent<AutoText>().StartText(Localizator.s("tutor_ui_5"));
                    }
                    // Sets the selected point's sprite: active for open, active-complete for
                    // completed; a locked point keeps its sprite and only hides Next.
                    switch (MissionList.GetState(i))
                    {
                        case MissionList.MissionState.Open:
                            missionList[i].GetComponent<Image>().sprite = MissionList.GetPointActive(i);
                            break;
                        case MissionList.MissionState.Completed:
                            missionList[i].GetComponent<Image>().sprite = MissionList.GetPointCompleteActive(i);
                            break;
                        case MissionList.MissionState.Locked:
                            WindowMainController.instance.ButtonNext.SetActive(false);
                            break;
                    }
                }
                else
                {
                    ResetViews(i);
                }
            }
        }
    }

    /// <summary>
    /// Picks the idle sprite from the mission's state; a state outside these three leaves the
    /// sprite unchanged.
    /// </summary>
    void ResetViews(int i)
    {
        if (MissionList.GetState(i) == MissionList.MissionState.Open)
        {
            missionList[i].GetComponent<Image>().sprite = MissionList.GetPointReady(i);
        }
        else if (MissionList.GetState(i) == MissionList.MissionState.Locked)
        {
            missionList[i].GetComponent<Image>().sprite = MissionList.GetPointLock(i);
        }
        else if (MissionList.GetState(i) == MissionList.MissionState.Completed)
        {
            missionList[i].GetComponent<Image>().sprite = MissionList.GetPointComplete(i);
        }
    }

    public override void Show()
    {
        gameObject.SetActive(true);
        WindowMainController.instance.GeneralTextMission.SetActive(false);
        WindowMainController.instance.GeneralText.SetActive(true);
        WindowMainController.instance.TopMission.color = WindowMainController.instance.TopColorActive;
        WindowMainController.instance.TopMission.fontSize = WindowMainController.instance.TopSizeActive;
        WindowMainController.instance.TopMission.font = WindowMainController.instance.TopFontActive;
        WindowMainController.instance.ButtonNextText.GetComponent<Text>().text = Localizator.s("button_start").ToUpper();
        WindowMainController.instance.ButtonNextText.GetComponent<Text>().color = WindowMainController.instance.ButtonNextColor;
        WindowMainController.instance.ButtonNext.GetComponent<Image>().sprite = WindowMainController.instance.ButtonNextImg;
        WindowMainController.instance.ButtonNextIcon.SetActive(true);
        WindowMainController.instance.ButtonNextPrice.SetActive(true);
        WindowMainController.instance.ButtonNextArrow.SetActive(false);
        WindowMainController.instance.ButtonNext.SetActive(false);

        MissionList.SetDefaults();
        // InitViews rebuilds the button array and listeners each time the tab opens.
        InitViews();

        if (GameController.instance.tutor.currentTutor >= GameController.instance.tutor.maxTutor)
        {
            WindowMainController.instance.GeneralText.GetComponent<AutoText>().StartText(Localizator.s("mission_general"));
            // Completed missions among indexes 0 to 5 are hidden once the tutorial is over.
            for (int i = 0; i < 6; i++)
            {
                if (MissionList.GetState(i) == MissionList.MissionState.Completed)
                {
                    missionList[i].SetActive(false);
                }
            }

            // No mission is auto-selected while the game window is current.
            if (WindowsManager.currentWindow != Constants.Window.Game)
            {
                ClickMission(MissionList.LastOpened(), reset: false, sound: false, startClick: true);
            }
        }
        else
        {
            if (WindowsManager.currentWindow != Constants.Window.Game)
            {
                // Selection waits one frame here and uses LastOpened(true), unlike the
                // finished-tutorial branch.
                StartCoroutine(Wt());
                Analytics.LogEvent("tutorial_3");
            }
        }
    }

    private System.Collections.IEnumerator Wt()
    {
        yield return null;
        if (WindowsManager.currentWindow != Constants.Window.Game)
        {
            ClickMission(MissionList.LastOpened(true), reset: false, sound: false, startClick: true);
        }
    }
    public override void Hide()
    {
        WindowMainController.instance.TopMission.color = WindowMainController.instance.TopColorNotActive;
        WindowMainController.instance.TopMission.fontSize = WindowMainController.instance.TopSizeNotActive;
        WindowMainController.instance.TopMission.font = WindowMainController.instance.TopFontNotActive;
        gameObject.SetActive(false);
    }

    public override void OnClose()
    {

    }
}
