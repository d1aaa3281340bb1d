/*
 * Builds and drives the weapon shop list. Init loads a cell prefab and caches its child Text and
 * Image components. InvalidateViews writes each weapon's data into those prefab components and
 * then clones the prefab under WeaponInner, so each clone carries the values written just before
 * it. Show restyles the shared header and next button on WindowMainController, rebuilds the cells,
 * and runs tutorial step 2 while the tutorial is unfinished. BuyWeapon moves step 2 on to step 3,
 * then asks the shop buyer to pay and rebuilds the list on success. Init must run before Show,
 * because every cached field is filled there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StageWeaponController : IWindow
{
	/// <summary>
	/// Prefab asset loaded from Resources. The Text, Image and GameObject fields below point into
	/// this prefab, not into placed cells, so they act as a template for the next Instantiate.
	/// </summary>
	GameObject WeaponObject;
	public GameObject WeaponInner;
	Text WeaponName;
	Text WeaponDescr;
	Text WeaponPrice;
	Text WeaponBuyText;
	Text WeaponBuyed;
	Text WeaponCount;
	Image WeaponImg;
	Image WeaponBuyImg;
	GameObject WeaponBuy;

	public ScrollRect Scroll;

	/// <summary>
	/// Set by Init. Wt and BuyWeapon reach WeaponInner through it.
	/// </summary>
	public static StageWeaponController instance = null;



	public override void Init ()
	{
		instance = this;

		WeaponObject = Resources.Load ("UI/WeaponCell") as GameObject;
		WeaponInner = SFun.getChildGameObject (gameObject, "weapon_inner");
		WeaponName = SFun.getChildGameObject (WeaponObject, "weapon_cell_name").GetComponent<Text> ();
		WeaponDescr = SFun.getChildGameObject (WeaponObject, "weapon_cell_descr").GetComponent<Text> ();
		WeaponPrice = SFun.getChildGameObject (WeaponObject, "weapon_cell_buy_price").GetComponent<Text> ();
		WeaponCount = SFun.getChildGameObject (WeaponObject, "weapon_cell_count").GetComponent<Text> ();
		WeaponBuyText = SFun.getChildGameObject (WeaponObject, "weapon_cell_buy_text").GetComponent<Text> ();
		WeaponImg = SFun.getChildGameObject (WeaponObject, "weapon_cell_img").GetComponent<Image> ();
		WeaponBuyImg = SFun.getChildGameObject (WeaponObject, "weapon_cell_buy_icon").GetComponent<Image> ();
		WeaponBuy = SFun.getChildGameObject (WeaponObject, "weapon_cell_buy");
		WeaponBuyed = SFun.getChildGameObject (WeaponObject, "weapon_cell_buyed").GetComponent<Text> ();
		Scroll = SFun.getChildGameObject (gameObject, "weapon_scroll").GetComponent<ScrollRect> ();

	}

	public override void Show ()
	{
		gameObject.SetActive (true);
		//texts
		WindowMainController.instance.GeneralTextMission.SetActive(false);
		WindowMainController.instance.GeneralText.SetActive (true);
		WindowMainController.instance.TopWeapon.color = WindowMainController.instance.TopColorActive;
		WindowMainController.instance.TopWeapon.fontSize = WindowMainController.instance.TopSizeActive;
		WindowMainController.instance.TopWeapon.font = WindowMainController.instance.TopFontActive;

		//buttonNext
		WindowMainController.instance.ButtonNextText.GetComponent<Text>().text = SFun.FirstLetterToUpper(Localizator.s("button_next"));
		WindowMainController.instance.ButtonNextText.GetComponent<Text>().color = WindowMainController.instance.ButtonOrigColor;
		WindowMainController.instance.ButtonNext.GetComponent<Image>().sprite = WindowMainController.instance.ButtonOrigImg;
		WindowMainController.instance.ButtonNextIcon.SetActive(false);
		WindowMainController.instance.ButtonNextPrice.SetActive(false);
		WindowMainController.instance.ButtonNext.SetActive(true);
		WindowMainController.instance.ButtonNextArrow.SetActive(true);

		// Defaults are applied before the rebuild, so the first set of cells already reflects
		// them.
		WeaponList.SetDefaults ();
		InvalidateViews ();

		// The tutorial counts as finished once the current step reaches maxTutor.
		if (GameController.instance.tutor.currentTutor >= GameController.instance.tutor.maxTutor) {
			WindowMainController.instance.GeneralText.GetComponent<AutoText> ().StartText (Localizator.s ("hangar_general"));
		} else {
			WindowMainController.instance.GeneralText.GetComponent<AutoText> ().StartText (Localizator.s ("tutor_ui_2"));
			// Returns any lifted objects to their parents and saves the current step, while
			// keeping the overlay visible for the new highlights.
			GameController.instance.tutor.Close (false);
			// ScrollRect normalized positions run from 0 at the bottom to 1 at the top.
			Scroll.verticalNormalizedPosition = 0.58f;
			GameController.instance.tutor.Show(2, WindowMainController.instance.gameObject, "main_img", new Vector2(1f, 1), new Vector2(-100, 0));
			GameController.instance.tutor.Show(2, WindowMainController.instance.gameObject, "main_left_bottom", new Vector2(1f, 1), new Vector2(-100, 0));
			// Cells are named by index, so "weapon_num3" is the fourth cell. TutorController looks
			// the name up one frame later.
			GameController.instance.tutor.Show(2, WindowMainController.instance.gameObject, "weapon_num3", new Vector2(1.5f, 1), new Vector2(1072f, -331f));

			StartCoroutine (Wt ());

			Analytics.LogEvent("tutorial_1");


		}
	}

	/// <summary>
	/// One frame after Show, rebuilds the cells and sets the alpha of the cell named weapon_num3 to
	/// zero. BuyWeapon sets that alpha back to 1 at tutorial step 2.
	/// </summary>
	IEnumerator Wt()
	{
		yield return null;
		instance.InvalidateViews ();
		SFun.getChildGameObject (instance.WeaponInner, "weapon_num3").GetComponent<CanvasGroup> ().alpha = 0f;
	}


	/// <summary>
	/// Removes every existing cell, so each rebuild starts from an empty container.
	/// </summary>
	public void DestroyViews()
	{
		SFun.DestroyChildren (WeaponInner.transform);
	}

	public void InvalidateViews()
	{
		DestroyViews ();

		// Each pass first overwrites the prefab's texts and sprites, then clones it, so the order
		// of these two steps matters.
		for(int i = 0; i < WeaponList.GetCount (); i++)
		{
			WeaponName.text = WeaponList.GetName (i);
			WeaponDescr.text = WeaponList.GetDescr (i);
			WeaponCount.text = WeaponList.GetCountText (i);
			WeaponPrice.text = WeaponList.GetPriceText (i);
			WeaponImg.sprite = WeaponList.GetSprite (i);
			WeaponBuyed.text = WeaponList.GetBuyedText (i);
			WeaponBuyText.text = WeaponList.GetBuyText (i);
			WeaponBuyImg.sprite = WeaponList.GetMoneySprite (i);

			// A bought weapon hides its buy button and shows the bought label instead.
			if (WeaponList.isBuyed (i)) {
				WeaponBuy.SetActive (false);
				WeaponBuyed.enabled = true;
			} else {
				WeaponBuy.SetActive (true);
				WeaponBuyed.enabled = false;
			}

			GameObject cell = Instantiate (WeaponObject, WeaponObject.transform.position, WeaponObject.transform.rotation);
			cell.transform.SetParent (WeaponInner.transform);
			// SetParent keeps the world scale by default, so the local scale is reset to 1 to undo
			// any parent scaling.
			cell.transform.localScale = new Vector3 (1, 1, 1);
			// The tutorial finds cells by this name, for example index 3 gives "weapon_num3".
			cell.name = "weapon_num" + i;
			// A fresh copy per iteration gives each listener its own index. Capturing i directly
			// would make every listener see the final loop value.
			int index = i;

			// WeaponBuy is the prefab's object, so it reflects this iteration's state. Only
			// unbought weapons get a click listener, on the first Button found in the cell.
			if (WeaponBuy.activeSelf) {
				cell.GetComponentInChildren<Button> ().onClick.AddListener (() => {
					BuyWeapon (index);
				});
			}
		}
	}

	public void BuyWeapon (int wp)
	{
		// At tutorial step 2 the tutorial moves to step 3 and highlights the next button. It also
		// adds RocketSimple's price to Money before the purchase check below.
		if (GameController.instance.tutor.currentTutor == 2) {
			GameController.instance.tutor.Close (false);
			GameController.instance.tutor.Show (3, WindowMainController.instance.gameObject, "main_img", new Vector2 (1f, 1), new Vector2 (-100, 0));
			GameController.instance.tutor.Show (3, WindowMainController.instance.gameObject, "main_left_bottom", new Vector2 (1f, 1), new Vector2 (-100, 0));
			GameController.instance.tutor.Show (3, WindowMainController.instance.gameObject, "button_next", new Vector2 (1.5f, 1), new Vector2 (1165, -600f));
			WindowMainController.instance.GeneralText.GetComponent<AutoText> ().StartText (Localizator.s ("tutor_ui_3"));
			PlayerInfo.Add (PlayerInfo.Param.Money, WeaponList.GetPrice (Constants.Weapons.RocketSimple));
			// Makes visible again the cell that Wt faded out.
			SFun.getChildGameObject (instance.WeaponInner, "weapon_num3").GetComponent<CanvasGroup> ().alpha = 1;
			Analytics.LogEvent("tutorial_2");
		}

		// On success the weapon is marked bought and the list is rebuilt, so its cell switches to
		// the bought label and loses its listener.
		if (ShopWindow.instance.buyer.BuyWeapon (wp)) {

			WeaponList.Buy (wp);

			InvalidateViews ();

			string[] clips = { "gunclick1", "gunclick2" };
			// The integer Random.Range excludes its maximum, so this picks index 0 or 1.
			int rnd = Random.Range (0, clips.Length);
			Dordevel.SoundManager.Play (clips [rnd], false, true);

			Analytics.LogEvent ("buy_weapon", new Dictionary<string, object>
			{	
				{ "Weapon", WeaponList.GeCurrentWeapon(wp).ToString() },
			});
		} else {
			Dordevel.SoundManager.Play ("click", false, true);
		}
	}

	/// <summary>
	/// Restores the inactive header style that Show replaced.
	/// </summary>
	public override void Hide ()
	{
		WindowMainController.instance.TopWeapon.color = WindowMainController.instance.TopColorNotActive;
		WindowMainController.instance.TopWeapon.fontSize = WindowMainController.instance.TopSizeNotActive;
		WindowMainController.instance.TopWeapon.font = WindowMainController.instance.TopFontNotActive;
		gameObject.SetActive (false);
	}

	public override void OnClose ()
	{
	}

}
