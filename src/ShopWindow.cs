/*
 * Owns the single shop screen built from the UI/ShopScreen resource plus the ad components, and
 * relays purchase results to whoever opened the shop. The ShowMoney, ShowPremium and ShowFuel
 * variants store three callbacks in static fields, set Constants.shopStage to pick the tab, and
 * log shop_open; Close runs the closed callback, and PackBuyed or PackFail run the success or
 * failure one. Awake must run first: it sets the static instance, creates the screen once, takes
 * its BuyerManager and Purchaser and sets up ads, and PackBuyed reaches the buyer through that
 * instance.
 */
using UnityEngine;
using System.Collections;
using Dordevel.Purchasing;
using Dordevel;
using System.Collections.Generic;
using Dordevel.Advertisement;

public class ShopWindow : MonoBehaviour
{
    static System.Action ShopClosed = null;
    static System.Action BuyFailed;
    static System.Action BuySuccess;
    static GameObject ShopScreen;
    public Purchaser purchaser;
    public BuyerManager buyer;
    public static string lastBuyedItem;

    public UnityAdvertisments uads { get; private set; }
    public AdmobAdvertisments aads { get; private set; }

    public static ShopWindow instance;

    void Awake()
    {
        instance = this;

        // ShopScreen is static, so later Awake calls reuse the same screen; only the first
        // initialises it and schedules its hide.
        if (ShopScreen == null)
        {
            GameObject o = Resources.Load("UI/ShopScreen") as GameObject;
            ShopScreen = Instantiate(o, o.transform.position, o.transform.rotation);
            ShopScreen.name = "ShopScreen";
            ShopScreen.GetComponent<WindowShopController>().Init();
            StartCoroutine(Wt());
        }
        uads = FindObjectOfType<UnityAdvertisments>();
        if (uads == null)
        {
            // When no UnityAdvertisments exists in the scene, one is added to this object and
            // enabled.
            uads = transform.GetOrAddComponent<UnityAdvertisments>();
            uads.GameId = "YOUR_UNITY_ADS_GAME_ID";
            uads.SetEnabledAd(true);
        }


        buyer = ShopScreen.GetComponent<BuyerManager>();
        purchaser = ShopScreen.GetComponent<Purchaser>();
        InitAds();
    }

    public void InitAds()
    {
        aads = FindObjectOfType<AdmobAdvertisments>();
        if (aads == null)
        {

            // The new AdmobAdvertisments sits on its own object kept across scene loads, so later
            // InitAds calls find it and skip this branch.
            GameObject o = new GameObject();
            aads = o.AddComponent<AdmobAdvertisments>();
            DontDestroyOnLoad(o);

            aads.bannerId = "YOUR_ADMOB_BANNER_ID";
            aads.interId = "YOUR_ADMOB_INTERSTITIAL_ID";
        }
        // The banner is shown only while a GameController exists; otherwise this component and
        // every AdmobAdvertisments returned by FindObjectsOfTypeAll, inactive ones included, has
        // its banner turned off.
        if (aads != null && GameController.instance != null)
        {
            aads.SetBanner(true);
        }
        else
        {
            aads.SetBanner(false);
            AdmobAdvertisments[] admobs = Resources.FindObjectsOfTypeAll<AdmobAdvertisments>();
            foreach (var admob in admobs)
            {
                admob.SetBanner(false);
            }

        }
    }

    IEnumerator Wt()
    {
        // Waits one frame, so Hide follows the Init call made in Awake.
        yield return null;
        ShopScreen.GetComponent<WindowShopController>().Hide();
    }
    public static void Show(System.Action onClosed = null, System.Action onBuySuccess = null, System.Action onBuyFail = null)
    {
        ShopClosed = onClosed;
        BuyFailed = onBuyFail;
        BuySuccess = onBuySuccess;

        if (ShopScreen != null)
        {
            ShopScreen.GetComponent<WindowShopController>().Show();
        }
    }

    public static void ShowMoney(System.Action onClosed = null, System.Action onBuySuccess = null, System.Action onBuyFail = null)
    {
        ShopClosed = onClosed;
        BuyFailed = onBuyFail;
        BuySuccess = onBuySuccess;

        if (ShopScreen != null)
        {
            // The stage is set only when the screen exists; otherwise it keeps its earlier value,
            // and that earlier value is what the shop_open event logs.
            Constants.shopStage = Constants.ShopStages.Money;

            ShopWindow.Show(onClosed, onBuySuccess, onBuyFail);
        }


        Analytics.LogEvent("shop_open", new Dictionary<string, object>() {
			{"shop_stage", Constants.shopStage.ToString()}
		});
    }

    public static void ShowPremium(System.Action onClosed = null, System.Action onBuySuccess = null, System.Action onBuyFail = null)
    {
        ShopClosed = onClosed;
        BuyFailed = onBuyFail;
        BuySuccess = onBuySuccess;

        if (ShopScreen != null)
        {
            Constants.shopStage = Constants.ShopStages.Premium;

            ShopWindow.Show(onClosed, onBuySuccess, onBuyFail);
        }


        Analytics.LogEvent("shop_open", new Dictionary<string, object>() {
			{"shop_stage", Constants.shopStage.ToString()}
		});
    }

    public static void ShowFuel(System.Action onClosed = null, System.Action onBuySuccess = null, System.Action onBuyFail = null)
    {
        ShopClosed = onClosed;
        BuyFailed = onBuyFail;
        BuySuccess = onBuySuccess;

        if (ShopScreen != null)
        {
            Constants.shopStage = Constants.ShopStages.Fuel;

            ShopWindow.Show(onClosed, onBuySuccess, onBuyFail);
        }


        Analytics.LogEvent("shop_open", new Dictionary<string, object>() {
			{"shop_stage", Constants.shopStage.ToString()}
		});
    }
    public static void InvalidateViews()
    {
        ShopScreen.GetComponent<WindowShopController>().InvalidateViews();
    }
    public static void Close()
    {
        ShopScreen.GetComponent<WindowShopController>().Hide();

        if (ShopClosed != null)
            ShopClosed();
        SoundManager.Play("click");

        Analytics.LogEvent("shop_close");
    }

    public static void PackBuyed(PlayerInfo.Param param)
    {
        // The amount comes from MoneyList for BuyerManager.buyId, so that id must name the bought
        // item before this runs; the same amount is logged under the parameter's name.
        PlayerInfo.Add(param, MoneyList.GetAdd(BuyerManager.buyId));

        instance.buyer.SetValues(false);
        if (BuySuccess != null)
            BuySuccess();

        Analytics.LogEvent("shop_buy", new Dictionary<string, object>() {
			{param.ToString(), MoneyList.GetAdd(BuyerManager.buyId).ToString()}
		});
    }

    public static void PackFail()
    {
        if (BuyFailed != null)
            BuyFailed();
    }
}
