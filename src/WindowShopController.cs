using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Random = UnityEngine.Random;
using System.Collections.Generic;
#if UNITY_PURCHASING
using UnityEngine.Purchasing;
#endif

/// <summary>
/// ShopWindowController class.
/// ShopWindow scrips
/// </summary>
public class WindowShopController : IWindow  {

	public Sprite      ButtonNotActive;
	public Sprite      ButtonMoneyActive;
	public Sprite      ButtonPremiumActive;
	public Sprite      ButtonFuelActive;
	private Image      ButtonMoney;
	private Image      ButtonPremium;
	private Image      ButtonFuel;
	private GameObject ShopObject;
	private GameObject ShopInner;
	private GameObject BMoney;
	private GameObject BPremium;
	private GameObject BFuel;
	private Text       ShopText;
	private Text       ShopPrice;
	private Text       ShopPriceText;
	private Text       ShopFreeText;
	private Image      ShopImg;
	private Image      ShopBestDeal;
	private GameObject CloseShop;
	private GameObject BgClose;
   	private ScrollRect Scroll;

	/// <summary>
	/// Init this instance.
	/// Initialize the window - autowiring
	/// </summary>	
	public override void Init(){

		ShopObject = Resources.Load("UI/ShopCell") as GameObject;
		Scroll       = SFun.getChildGameObject (gameObject, "shop_popup_scroll").GetComponent<ScrollRect>();
		ShopInner    = SFun.getChildGameObject (gameObject, "shop_popup_scroll_inner");
		ShopText     = SFun.getChildGameObject (ShopObject, "shop_popup_money_cell_text").GetComponent<Text>();
		ShopImg      = SFun.getChildGameObject (ShopObject, "shop_popup_money_cell_icon").GetComponent<Image>();
		ShopBestDeal = SFun.getChildGameObject (ShopObject, "shop_popup_money_cell_bestdeal").GetComponent<Image>();
		ShopPriceText= SFun.getChildGameObject (ShopObject, "shop_popup_money_cell_buy_text").GetComponent<Text>();
		ShopPrice    = SFun.getChildGameObject (ShopObject, "shop_popup_money_cell_buy_price").GetComponent<Text>();
		ShopFreeText = SFun.getChildGameObject (ShopObject, "shop_popup_money_cell_free").GetComponent<Text> ();
		BMoney       = SFun.getChildGameObject (gameObject, "shop_popup_button_money");
		ButtonMoney  = BMoney.GetComponent<Image>();
		BMoney.GetComponent<Button>().onClick.AddListener(delegate {
			SelectStage (Constants.ShopStages.Money);
		} );
		BPremium      = SFun.getChildGameObject (gameObject, "shop_popup_button_premium");
		ButtonPremium = BPremium.GetComponent<Image>();
		BPremium.GetComponent<Button>().onClick.AddListener(delegate {
			SelectStage (Constants.ShopStages.Premium);
		} );
		BFuel         = SFun.getChildGameObject (gameObject, "shop_popup_button_fuel");
		ButtonFuel    = BFuel.GetComponent<Image>();
		BFuel.GetComponent<Button>().onClick.AddListener(delegate {
			SelectStage (Constants.ShopStages.Fuel);
		} );
		CloseShop = SFun.getChildGameObject (gameObject, "popup_close");
		CloseShop.GetComponent<Button> ().onClick.AddListener (delegate {
			ShopWindow.Close();
		});
		BgClose = SFun.getChildGameObject (gameObject, "bg");
		BgClose.GetComponent<Button> ().onClick.AddListener (delegate {
			ShopWindow.Close();
		});
		SFun.getChildGameObject(gameObject, "shop_popup_head").GetComponent<Text>().text                  = Localizator.s("head_shop");
		SFun.getChildGameObject(gameObject, "shop_popup_button_money_text").GetComponent<Text>().text            = Localizator.s("shop_money");
		SFun.getChildGameObject(gameObject, "shop_popup_button_premium_text").GetComponent<Text>().text          = Localizator.s("shop_premium");
		SFun.getChildGameObject(gameObject, "shop_popup_button_fuel_text").GetComponent<Text>().text              = Localizator.s("shop_fuel");

	}

	private void SelectStage(Constants.ShopStages stage){
		MoneyList.SetStage (stage);
		InvalidateViews ();
		SoundManager.Play ("click");
	}
	/// <summary>
	/// Show this instance.
	/// View window function
	/// </summary>
	public override void Show(){
		gameObject.SetActive(true);
		InvalidateViews();
	}

	public void InvalidateViews(){
		SFun.DestroyChildren(ShopInner.transform);
		Scroll.verticalNormalizedPosition = 1;
		ButtonMoney.sprite    = ButtonNotActive;
		ButtonPremium.sprite  = ButtonNotActive;
		ButtonFuel.sprite     = ButtonNotActive;

		switch(Constants.shopStage){
		case Constants.ShopStages.Money:
			ButtonMoney.sprite    = ButtonMoneyActive;
			break;	
		case Constants.ShopStages.Premium:
			ButtonPremium.sprite  = ButtonPremiumActive;
			break;
		case Constants.ShopStages.Fuel:
			ButtonFuel.sprite     = ButtonFuelActive;
			break;
		}
		for (int i = MoneyList.GetCountStart(); i <= MoneyList.GetCountEnd(); i++)
		{
			bool skipCell = false;
			if (!ShopWindow.instance.aads.IsEnabled ()) {
				if (i==6)
					skipCell = true;
			}
			if (!skipCell) {
				ShopImg.sprite = MoneyList.GetSprite (i);
				ShopText.text = MoneyList.GetCountText (i);
				if (MoneyList.GetBestDeal (i) != null) {
					ShopBestDeal.enabled = true;
					ShopBestDeal.sprite = MoneyList.GetBestDeal (i);
				} else {
					ShopBestDeal.enabled = false;
				}
				ShopFreeText.enabled = true;
				ShopFreeText.text = MoneyList.GetCellText (i);
				ShopPrice.text = MoneyList.GetPriceText (i);
				ShopPriceText.text = MoneyList.GetPriceTextBuy (i);
				GameObject currentShop = Instantiate (ShopObject, ShopObject.transform.position, ShopObject.transform.rotation);
				currentShop.transform.SetParent (ShopInner.transform);
				currentShop.transform.localScale =  new Vector3(1f, 1f, 1f);
				currentShop.name = "shop_cell" + i;
				int number = i;
				currentShop.GetComponentInChildren<Button> ().onClick.AddListener (delegate {
					BuyPack (number);
				});
			}

		}
	}

	public	void BuyPack(int packIndex){
		SoundManager.Play ("click");
		if (MoneyList.isVideoShow (packIndex)) {
			ShowVideo (packIndex);
		} else {
			BuyerManager.buyId = packIndex;
			ShopWindow.instance.buyer.BuyMoney (packIndex);
		}

	}

	private void ShowVideo(int packIndex){
		if (ShopWindow.instance.uads.isReady ()) {
			switch (Constants.shopStage) {
			case Constants.ShopStages.Money:
				ShopWindow.instance.uads.PlayVideoAd("add_money",(string item) => {
					PlayerInfo.Add (PlayerInfo.Param.Money, MoneyList.GetAdd (packIndex));
					ShopWindow.instance.buyer.SetValues (false);
					Dictionary<string,object> parametrs = new Dictionary<string,object>();
					if(GameController.instance==null){
						parametrs.Add("current_level", Constants.missionScenes[Constants.currentScene]);
					}
					for(int k=0;k<MissionList.GetCount();k++){
						parametrs.Add(Constants.missionScenes[k],MissionList.GetState(k).ToString());
					}
					Analytics.LogEvent("shop_video_money",parametrs);
				});
				break;
			case Constants.ShopStages.Fuel:
				ShopWindow.instance.uads.PlayVideoAd("add_fuel",(string item) => {
					PlayerInfo.Add (PlayerInfo.Param.CurrentFuel, MoneyList.GetAdd (packIndex));
					ShopWindow.instance.buyer.SetValues (false);
					Dictionary<string,object> parametrs = new Dictionary<string,object>();
					if(GameController.instance==null){
						parametrs.Add("current_level", Constants.missionScenes[Constants.currentScene]);
					}
					for(int k=0;k<MissionList.GetCount();k++){
						parametrs.Add(Constants.missionScenes[k],MissionList.GetState(k).ToString());
					}
					Analytics.LogEvent("shop_video_fuel",parametrs);
				});
				break;
			}
		} else {
			Debug.Log ("Not ready");
		}
	}
	/// <summary>
	/// Hide this instance.
	/// Hide window function
	/// </summary>
	public override void Hide(){
		gameObject.SetActive(false);
	}

	#region IWindow implementation

	public override void OnClose ()
	{
	}

	#endregion
}
