/*
 * Main window whose shared header texts, next button and money and fuel widgets other windows
 * restyle through the static instance. It also regenerates fuel over time. Update calls SetTime
 * each frame, which counts the timer down and prints it as mm:ss. When the timer reaches zero,
 * AddFuel grants one fuel unit for every timerSec seconds since the date stored in PlayerPrefs
 * under "fuel_date", up to the HangarPrefs fuel cap, and restarts the timer from the leftover
 * seconds. Init must run before other windows use the instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WindowMainController : IWindow
{
	public GameObject GeneralText;
	public GameObject GeneralTextMission;

	public Text TopHangar;
	public Text TopWeapon;
	public Text TopMission;

	public Text GeneralName;

	public Color TopColorActive;
	public Color TopColorNotActive;
	public int TopSizeActive;
	public int TopSizeNotActive;
	public Font TopFontActive;
	public Font TopFontNotActive;

	//all buttons next has the same sprite
	public Sprite ButtonOrigImg;
	public Sprite ButtonNextImg;
	public Color ButtonOrigColor;
	public Color ButtonNextColor;
	public Color MissionLockColor;
	public Color MissionOpenColor;
	public Color MissionCompletedColor;

	public GameObject ButtonBack;
	public GameObject ButtonNext;

	public Text AllMoney;
	public Text PremiumMoney;
	public Text Fuel;
	public Text FuelTime;
	public Text FloatWindowTime;

	public GameObject ButtonNextText;
	public GameObject ButtonNextIcon;
	public GameObject ButtonNextPrice;
	public GameObject ButtonNextArrow;

	public GameObject FloatWindow;

	//mission
	public Text GeneralMissionHead;
	public Text GeneralStateHead;
	public Text GeneraTaskHead;
	public AutoText GeneralMissionText;
	public AutoText GeneralStateText;
	public AutoText GeneraTaskText;

	/// <summary>
	/// Seconds left until the next fuel unit. At 0, SetTime calls AddFuel every frame.
	/// </summary>
	float timer = 0;
	/// <summary>
	/// Length of one fuel interval in seconds.
	/// </summary>
	int timerSec = 300;

	public static WindowMainController instance = null;

	public override void Init ()
	{
		instance = this;
		ButtonNextText.GetComponent<Text> ().text = Localizator.s ("button_next");
		ButtonNextPrice.GetComponent<Text> ().text = Constants.fuelToStart.ToString ();

		GeneralName.text = Localizator.s ("genegal_name");
		GeneralMissionHead.text = Localizator.s ("head_mission") + ":";
		GeneralStateHead.text = Localizator.s ("mission_state") + ":";
		GeneraTaskHead.text = Localizator.s ("mission_task") + ":";

		TopHangar.text = Localizator.s ("head_hangar");
		TopWeapon.text = Localizator.s ("head_weapon");
		TopMission.text = Localizator.s ("head_mission");
	}

	public override void Show ()
	{
		gameObject.SetActive (true);
		ShopWindow.instance.buyer.SetValues(false);
		AddFuel ();
	}

	public override void Hide ()
	{
		gameObject.SetActive (false);
		// Hiding also closes the float window, so it never stays open over another window.
		this.CloseFloatWindow ();
	}

	public override void OnClose ()
	{
	}


	void Update ()
	{
		SetTime ();
	}

	void SetTime ()
	{
		if (timer > 0) {
			timer -= Time.deltaTime;
			// Clamped so the display never shows a negative time.
			if (timer < 0) {
				timer = 0;
			}

			// For example, 125.4 gives minutes 2 and seconds 5, shown as "02:05".
			int minutes = Mathf.FloorToInt (timer / 60F) ;
			int seconds = Mathf.FloorToInt (timer - minutes * 60);
			string newTimer = string.Format ("{0:00}:{1:00}", minutes, seconds);
			FuelTime.text = newTimer;
			FloatWindowTime.text = Localizator.s("fuel_free") + "\n<b>" + newTimer + "</b>";
		} else {
			AddFuel ();
		}
	}

	void AddFuel()
	{
		if(PlayerInfo.Get(PlayerInfo.Param.CurrentFuel, false) < HangarPrefs.GetValue (PlayerInfo.Param.Fuel))
		{
			// With no stored date, the current time is saved and a full interval begins.
			if (PlayerPrefs.GetString ("fuel_date").Equals (string.Empty)) {
				PlayerPrefs.SetString ("fuel_date", System.DateTime.Now.ToBinary ().ToString ());
				timer = timerSec;
				FuelTime.enabled = true;
			} else {
				// The date is stored as DateTime.ToBinary text and read back with FromBinary.
				long fuelDateBinary = System.Convert.ToInt64 (PlayerPrefs.GetString ("fuel_date"));
				System.DateTime fuelDate = System.DateTime.FromBinary (fuelDateBinary);
				// For example, 770 elapsed seconds give 2 fuel units with 170 seconds left over,
				// so the timer restarts at 300 - 170 = 130.
				int fuelToAdd = (int)System.DateTime.Now.Subtract (fuelDate).TotalSeconds / timerSec;
				int leftoverSeconds = (int)System.DateTime.Now.Subtract (fuelDate).TotalSeconds % timerSec;
				float currentFuel = PlayerInfo.Get(PlayerInfo.Param.CurrentFuel, false);

				if (currentFuel > HangarPrefs.GetValue (PlayerInfo.Param.Fuel)) {
					FuelTime.enabled = false;
				} else if (currentFuel < HangarPrefs.GetValue (PlayerInfo.Param.Fuel)) {
					PlayerInfo.Add(PlayerInfo.Param.CurrentFuel, fuelToAdd);
					// Any excess over the cap is cut back to the cap, and the countdown is hidden.
					if(PlayerInfo.Get(PlayerInfo.Param.CurrentFuel, false) > HangarPrefs.GetValue (PlayerInfo.Param.Fuel))
					{
						PlayerInfo.Set (PlayerInfo.Param.CurrentFuel, HangarPrefs.GetValue (PlayerInfo.Param.Fuel));
						FuelTime.enabled = false;

					}else if(PlayerInfo.Get(PlayerInfo.Param.CurrentFuel, false) < HangarPrefs.GetValue (PlayerInfo.Param.Fuel))
					{
						// The date moves back by the leftover, so the partial interval counts
						// toward the next unit as the shortened timer shows.
						PlayerPrefs.SetString ("fuel_date", System.DateTime.Now.AddSeconds (-leftoverSeconds).ToBinary ().ToString ());
						timer = timerSec - leftoverSeconds;
						FuelTime.enabled = true;
					}
				}
			}
		}else
		{
			FuelTime.enabled = false;
		}

		ShopWindow.instance.buyer.SetValues(true);
	}

	public void ShowFloatWindow()
	{
		FloatWindow.SetActive (true);
		// The float window closes by itself two seconds after it opens.
		StartCoroutine (CloseFloatW (2f));
	}

	public void CloseFloatWindow()
	{
		FloatWindow.SetActive (false);
	}

	IEnumerator CloseFloatW(float time)
	{
		yield return new WaitForSeconds (time);
		CloseFloatWindow ();
	}

}
