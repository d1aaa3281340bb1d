/*
 * Runs the mission-complete sequence each time the object is enabled: it applies bonuses, writes
 * the summary, plays the title animation and then steps through one window per active bonus. The
 * steps are chained coroutines started by name. AfterMissionCompleteText waits 2 s and starts
 * ShowWindow, which shows the next window and enables the next button 1 s later. OnNextClicked
 * hides that window and starts ShowWindow again. After the last window, the top panel counters are
 * set to the stored balances and the final screen appears 0.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class MissionCompleteController : MonoBehaviour
{
    public Animator missionCompleteText;
    public GameObject screenTpl;
    public GameObject panel;
    public GameObject finalScreen;
    public GameObject nextButton;

    public Text summaryMoney;
    public Text summaryPremium;
    public GameObject premiumIcon;

    int curScreen = 0;
    List<MissionCompleteWindow> screens = new List<MissionCompleteWindow>();

    void OnEnable()
    {
        if (WorldManager.instance != null && WorldManager.instance.bonuses != null)
        {
            finalScreen.SetActive(false);
            WorldManager.instance.bonuses.AddBonuses();

            // The stored balance read here is shown with the bonus result added in green. The
            // premium line and icon appear only when resultPremium is positive.
            summaryMoney.text = (int)PlayerInfo.Get(PlayerInfo.Param.Money) + "+<color=green>" + WorldManager.instance.bonuses.result + "</color>";
            if (WorldManager.instance.bonuses.resultPremium > 0)
            {
                summaryPremium.text = (int)PlayerInfo.Get(PlayerInfo.Param.PremiumMoney) + "+<color=green>" + WorldManager.instance.bonuses.resultPremium + "</color>";
                summaryPremium.gameObject.SetActive(true);
                premiumIcon.gameObject.SetActive(true);
            }
            else
            {
                summaryPremium.gameObject.SetActive(false);
                premiumIcon.gameObject.SetActive(false);
            }
            TopPanel.Show();

            
			// Apply bonuses
            WorldManager.instance.bonuses.SetUserBonuses();

            curScreen = 0;

            // Windows from an earlier enable are destroyed so each run shows only the current
            // bonuses.
            foreach (var item in screens)
                Destroy(item.gameObject);
            screens.Clear();

            foreach (var item in WorldManager.instance.bonuses.GetActiveBonuses())
            {
                var screen =
                    Instantiate(screenTpl);
                screen.transform.SetParent(panel.transform);
                screen.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                screen.GetComponent<RectTransform>().localScale = Vector2.one;
                screen.SetActive(false);
                screen.GetComponent<MissionCompleteWindow>().Init(item);
                screens.Add(screen.GetComponent<MissionCompleteWindow>());
            }

            nextButton.SetActive(false);

            missionCompleteText.gameObject.SetActive(true);
            missionCompleteText.Play("MissionCompleteText");
            // Stopping by name before restarting keeps a second enable or click from running two
            // chains at once.
            StopCoroutine("AfterMissionCompleteText");
            StartCoroutine("AfterMissionCompleteText");
        }
    }

    IEnumerator AfterMissionCompleteText()
    {
        yield return new WaitForSeconds(2);

        StopCoroutine("ShowWindow");
        StartCoroutine("ShowWindow");
    }

    IEnumerator ShowWindow()
    {
        nextButton.SetActive(false);
        if (curScreen < screens.Count)
        {
            screens[curScreen].Show();
            curScreen++;

            yield return new WaitForSeconds(1);
            nextButton.SetActive(true);

        }
        else
        {
            TopPanel.CountMoney((int)PlayerInfo.Get(PlayerInfo.Param.Money), false);
            TopPanel.CountPremium((int)PlayerInfo.Get(PlayerInfo.Param.PremiumMoney), false);

            StopCoroutine("ShowFinalWindow");
            StartCoroutine("ShowFinalWindow");
            yield return null;
        }
    }

    IEnumerator ShowFinalWindow()
    {
        yield return new WaitForSeconds(0.5f);
        finalScreen.SetActive(true);
    }

    public void OnNextClicked()
    {
        nextButton.SetActive(false);
        // The next button is enabled only after ShowWindow has shown a window and advanced
        // curScreen, so curScreen - 1 is the visible window.
        screens[curScreen - 1].Hide();
        StopCoroutine("ShowWindow");
        StartCoroutine("ShowWindow");
        SoundManager.Play("click", false, true);
    }

    public void GoHangar()
    {
        SoundManager.Play("click", false, true);
        WorldManager.instance.GoHangar();
    }

    public void ContinueTraining(string nextScene)
    {
        ShopWindow.instance.aads.Show();
        SoundManager.Play("click", false, true);

        // If several entries match, the last index wins. If none matches, currentScene keeps its
        // old value.
        for (int i = 0; i < Constants.missionScenes.Length; i++)
        {
            if(Constants.missionScenes[i].Equals(nextScene))
            {
                Constants.currentScene = i;
            }
        }

        WorldManager.instance.GoFight(nextScene); 
        
    }
}
