/*
 * Shows the daily gift popup and grants the gift. GetGift asks GiftList for the gift index and
 * opens the window only when that index is non-negative. It then marks the days up to that index.
 * GetGiftButton applies the stored gift and refreshes the currency labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftManager : MonoBehaviour {
    public Sprite[] giftSprites;

    public GameObject giftWindow;
    Text giftTextNum;
    Image giftImg;

    int giftId = 0;

    public Sprite greenStart;
    public Sprite greenEnd;
    public Sprite grayStart;
    public Sprite grayEnd;

    public Text[] days;
    public Image[] arrows;

    // Use this for initialization
    void Start()
    {
        // The image and text are found by child name under giftWindow, so renaming those children
        // breaks this lookup.
        giftImg = SFun.getChildGameObject(giftWindow, "gift_popup_frame_inner_img").GetComponent<Image>();
        giftTextNum = SFun.getChildGameObject(giftWindow, "gift_popup_frame_inner_text").GetComponent<Text>();
    }

    public void GetGift()
    {
        giftId = GiftList.GetGift();
        if (giftId >= 0)
        {
            giftWindow.SetActive(true);
            giftImg.sprite = giftSprites[giftId];
            giftTextNum.text = GiftList.GetAdd(giftId)+" ";

            Dordevel.SoundManager.Play("victory");

            for (int i = 0; i < days.Length; i++)
            {
                days[i].text = Localizator.s("gifts_day") + " " + (i+1);

                if (i == arrows.Length-1) arrows[i].sprite = grayEnd;
                else arrows[i].sprite = grayStart;
            }

            // Days 0 through giftId are marked as reached. For giftId 2, the first three labels
            // turn black and their arrows turn green.
            for (int i = 0; i < giftId+1; i++)
            {
                days[i].text = Localizator.s("gifts_day") + " " + (i + 1);
                days[i].color = Color.black;

                if (i == arrows.Length - 1) arrows[i].sprite = greenEnd;
                else arrows[i].sprite = greenStart;
            }

        }
    }

    public void CloseGiftWindow()
    {
        giftWindow.SetActive(false);

    }

    public void GetGiftButton()
    {
        GiftList.items[giftId].SetGift();
        CloseGiftWindow();
        ShopWindow.instance.buyer.SetValues();
    }
}
