/*
 * Hangar tab of the main menu that lists four drone upgrades (speed, health, reload, fuel) as
 * cells cloned from the UI/HangarPrefCell prefab and lets the player buy the next level of each.
 * Init caches Text and Image references inside the prefab asset; InvalidateViews writes one row's
 * values into the prefab, then clones it, so each clone carries that row's text. Show restyles the
 * shared main-window header and Next button, rebuilds the list, then either starts tutorial step 1
 * or, a frame later, offers a rating prompt or a gift. Hide restores the tab title's inactive
 * look.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Dordevel;
using System.Collections.Generic;


public class StageHangarController : IWindow
{

    PlayerInfo.Param[] currentList = { PlayerInfo.Param.Speed, PlayerInfo.Param.Health, PlayerInfo.Param.Reload, PlayerInfo.Param.Fuel };

    GameObject PrefObject = null;
    GameObject HangarInner;

    Text PrefName;
    Text PrefProgress;
    Text PrefPrice;
    Text PrefMaxText;
    Text PrefBuyText;
    GameObject PrefBuy;
    Image PrefBuyIcon;
    public override void Init()
    {
        // The lookups run once, and the cached references point into the prefab, not into any
        // clone.
        if (PrefObject == null)
        {
            PrefObject = Resources.Load("UI/HangarPrefCell") as GameObject;

            HangarInner = gameObject.getChildGameObject("hangar_inner");

            PrefName = PrefObject.getChildGameObject("hangar_inner_text").GetComponent<Text>();
            PrefProgress = PrefObject.getChildGameObject("hangar_inner_progress").GetComponent<Text>();
            PrefBuyText = PrefObject.getChildGameObject("hangar_inner_buy_text").GetComponent<Text>();
            PrefPrice = PrefObject.getChildGameObject("hangar_inner_buy_price").GetComponent<Text>();
            PrefBuy = PrefObject.getChildGameObject("hangar_inner_buy");
            PrefMaxText = PrefObject.getChildGameObject("hangar_inner_buyed").GetComponent<Text>();
            PrefBuyIcon = PrefObject.getChildGameObject("hangar_inner_buy_icon").GetComponent<Image>();
        }
    }
    public override void Show()
    {
        gameObject.SetActive(true);
        WindowMainController.instance.GeneralTextMission.SetActive(false);
        WindowMainController.instance.GeneralText.SetActive(true);
        WindowMainController.instance.TopHangar.color = WindowMainController.instance.TopColorActive;
        WindowMainController.instance.TopHangar.fontSize = WindowMainController.instance.TopSizeActive;
        WindowMainController.instance.TopHangar.font = WindowMainController.instance.TopFontActive;
        WindowMainController.instance.ButtonNextText.GetComponent<Text>().text = Localizator.s("button_next").FirstLetterToUpper();
        WindowMainController.instance.ButtonNextText.GetComponent<Text>().color = WindowMainController.instance.ButtonOrigColor;
        WindowMainController.instance.ButtonNext.GetComponent<Image>().sprite = WindowMainController.instance.ButtonOrigImg;
        WindowMainController.instance.ButtonNextIcon.SetActive(false);
        WindowMainController.instance.ButtonNextPrice.SetActive(false);
        WindowMainController.instance.ButtonNext.SetActive(true);
        WindowMainController.instance.ButtonNextArrow.SetActive(true);
        if (!SoundManager.IsPlaying("menu_music"))
        {
            SoundManager.Play("menu_music", true);
        }
        InvalidateViews();
        // currentTutor at or past maxTutor means the tutorial is over.
        if (GameController.instance.tutor.currentTutor >= GameController.instance.tutor.maxTutor)
        {
            WindowMainController.instance.GeneralText.GetComponent<AutoText>().StartText(Localizator.s("hangar_general"));
            // Passing false takes the rating-or-gift branch of Wt.
            StartCoroutine(Wt(false));

        }
        else
        {
            WindowMainController.instance.GeneralText.GetComponent<AutoText>().StartText(Localizator.s("tutor_ui_1"));

            // Tutorial step 1 is shown on three targets of the main window: main_img,
            // main_left_bottom and button_next.
            GameController.instance.tutor.Show(1, WindowMainController.instance.gameObject, "main_img", new Vector2(1, 1), new Vector2(-100, 0));
            GameController.instance.tutor.Show(1, WindowMainController.instance.gameObject, "main_left_bottom", new Vector2(1, 1), new Vector2(-100, 0));
            GameController.instance.tutor.Show(1, WindowMainController.instance.gameObject, "button_next", new Vector2(1.5f, 1), new Vector2(1165, -600));

            Analytics.LogEvent("tutorial_yes");
        }



    }

    IEnumerator Wt(bool tutorW)
    {
        yield return null;
        if (tutorW)
        {
            GameController.instance.gifts.GetGift();
        }
        else
        {
            // The ratenow preference counts rate prompts: at 0 with mission index 7 completed it
            // becomes 1, at 1 with index 9 completed it becomes 2, and each move shows the rating
            // window once. When neither applies a gift is offered, so a Show never brings both.
            // GetInt returns 0 for a missing key, so a new player starts at 0.
            if ((PlayerPrefs.GetInt("ratenow") == 0) && MissionList.GetState(7) == MissionList.MissionState.Completed)
            {
                PlayerPrefs.SetInt("ratenow", 1);
                GameController.instance.ShowRate();
            }else if ((PlayerPrefs.GetInt("ratenow") == 1) && MissionList.GetState(9) == MissionList.MissionState.Completed)
            {
                PlayerPrefs.SetInt("ratenow", 2);
                GameController.instance.ShowRate();
            }
            else if (GameController.instance != null)
            {
                GameController.instance.gifts.GetGift();
            }
        }
    }

    void InvalidateViews()
    {
        HangarInner.transform.DestroyChildren();
        for (int i = 0; i < currentList.Length; i++)
        {
            // GetName gets the row index i, unlike the other lookups, which get currentList[i].
            PrefName.text = HangarPrefs.GetName(i);
            PrefProgress.text = HangarPrefs.GetProgress(currentList[i]) + "/" + HangarPrefs.GetMaxProgress(currentList[i]);
            PrefPrice.text = HangarPrefs.GetPriceText(currentList[i]);
            PrefMaxText.text = HangarPrefs.GetMaxProgressText(currentList[i]);
            PrefBuyIcon.sprite = HangarPrefs.GetMoneySprite(currentList[i]);
            PrefBuyText.text = HangarPrefs.GetBuyText(currentList[i]);
            // At full level the buy button is hidden and the max text shown: progress 5 of 5 hides
            // the button, 3 of 5 shows it.
            if (HangarPrefs.GetProgress(currentList[i]) == HangarPrefs.GetMaxProgress(currentList[i]))
            {
                PrefBuy.SetActive(false);
                PrefMaxText.enabled = true;
            }
            else
            {
                PrefBuy.SetActive(true);
                PrefMaxText.enabled = false;
            }
            // The clone copies the prefab as just filled in, so its texts, icon and buy visibility
            // are fixed at this moment.
            GameObject o = Instantiate(PrefObject, PrefObject.transform.position, PrefObject.transform.rotation);
            o.transform.SetParent(HangarInner.transform);
            o.name = "hangar_pref" + i;
            // SetParent keeps world scale by default, so the local scale is reset to 1 afterwards.
            o.transform.localScale = new Vector3(1, 1, 1);
            // index copies i so each click handler keeps its own row; lambdas capturing i would
            // all see the loop's final value.
            int index = i;
            o.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Row 0 shows hangar_pref_text1, row 3 shows hangar_pref_text4.
                WindowMainController.instance.GeneralText.GetComponent<AutoText>().StartText(Localizator.s("hangar_pref_text" + (index + 1)));
            });
            // The prefab's buy object was set just above, so only rows below max get a buy
            // listener.
            if (PrefBuy.activeSelf)
            {
                o.getChildGameObject("hangar_inner_buy").GetComponent<Button>().onClick.AddListener(() =>
                {
                    BuyPrefs(currentList[index]);
                });
            }
        }
    }
    public void BuyPrefs(PlayerInfo.Param param)
    {
        // BuyerManager.BuyPrefs reports whether the purchase went through; only then is the list
        // rebuilt to show the new level and the event logged with the parameter's new value.
        if (ShopWindow.instance.buyer.BuyPrefs(param))
        {
            InvalidateViews();
            SoundManager.Play("upgrade");

            Analytics.LogEvent("drone_upgrade", new Dictionary<string, object>() {
                {param.ToString(), PlayerInfo.Get(param).ToString()}
            });
        }
        else
        {
            SoundManager.Play("click");
        }
    }
    public override void Hide()
    {
        WindowMainController.instance.TopHangar.color = WindowMainController.instance.TopColorNotActive;
        WindowMainController.instance.TopHangar.fontSize = WindowMainController.instance.TopSizeNotActive;
        WindowMainController.instance.TopHangar.font = WindowMainController.instance.TopFontNotActive;
        gameObject.SetActive(false);
    }

    public override void OnClose()
    {

    }
}
