/*
 * Runs the in-flight HUD for one drone. SetDrone must be called first: it caches components, binds
 * the drone's machine-gun WeaponController to the fire buttons through EventTriggers, loads
 * per-weapon ammo and picks a starting weapon. After that, Update redraws speed, distance and the
 * crosshair each frame and runs the lock-on for auto rockets. The ammo arrays and the chosen
 * weapon are the shared state that firing, weapon switching, refill purchases and the camera
 * toggle all read and change. Pausing sets Time.timeScale, which the popup callbacks undo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Dordevel;

public class FightUIController : IFightUI
{
	[Tooltip("Джойстик управления")]
	public VirtualJoystick joystick;
	[Tooltip("Кнопка выстрела из пулемета")]
	public GameObject fireButton;
	[Tooltip("Кнопка выстрела из супер-оружия")]
	public GameObject otherWeaponButton;
	[Tooltip("Кнопка смены оружия")]
	public GameObject switchWeapon;
	[Tooltip("Покупка патронов за премиум")]
	public GameObject refillIcon;
	public Image shotAddIcon;
	[Tooltip("Иконка оружия")]
	public Image switchWeaponIcon;
	[Tooltip("Кол-во патронов")]
	public Text ammoCountText;
	[Tooltip("Progress здоровья")]
	public Image health;
	[Tooltip("Прицел самолета")]
	public RectTransform cross;
	Image crossImage;
	[Tooltip("Кнопка смены камеры")]
	public GameObject toggleCam;
	[Tooltip("Расстояние")]
	public Text distanceText;
	[Tooltip("Миссия")]
	public Text missionText;
	[Tooltip("Текстовое поле, куда выводится сообщение")]
	public Text msg;
	[Tooltip("Экран туториала")]
	public TutorialHighlight tutorial;
	public GameObject missionCompletePopup;
	[Tooltip("Можно ли на этом уровне докупать патроны")]
	public bool canRefillAtLevel = true;

	/// <summary>
	/// Both arrays are indexed by choosenWeaponId, so each needs an entry for every weapon id that
	/// can be chosen. A null cursor entry falls back to weaponCursors[0] for the crosshair.
	/// </summary>
	public Sprite[] weaponButtons;
	public Sprite[] weaponCursors;

	public GameObject shootings;
	public GameObject healthAll;
	public GameObject missionInfo;

	/// <summary>
	/// SetWeapon and SwitchWeaponReal set this together with choosenWeaponId. The id indexes the
	/// arrays; the enum value goes to weapon calls and analytics.
	/// </summary>
	private Constants.Weapons choosenWeapon;

	private int choosenWeaponId = 1;
	/// <summary>
	/// Indexed by (int)Constants.Weapons and sized from the count of enum names, so the casts only
	/// index correctly while the enum values run from 0 to count-1.
	/// </summary>
	private int[] ammoCount = new int[Enum.GetNames(typeof(Constants.Weapons)).Length];
	/// <summary>
	/// Filled from PlayerInfo by ReadAmmo and not changed afterwards. Weapon switching, the bomb
	/// auto-select and the refill icon check this array, not the live counts.
	/// </summary>
	private int[] initAmmoCount = new int[Enum.GetNames(typeof(Constants.Weapons)).Length];

	private EventTrigger triggerMachineGun;
	private EventTrigger triggerOtherWeapon;

	private IDrone drone;

	public GameObject enemyLabelTpl;
    public GameObject friendLabelTpl;
	public RadarController radar;

	public float maxLockDistance = 100f;
	/// <summary>
	/// Compared with a squared distance in screen space, so maxLockDistance is in canvas units. It
	/// is cached by SetDrone, so later changes take effect only on the next SetDrone.
	/// </summary>
	float maxLockDistanceSqr;
	//Таргетинг
	List<GameObject> targets = new List<GameObject>();
	/// <summary>
	/// Time.time at which the current lock completes, two seconds after a target is picked. A value
	/// of 0 means no lock is in progress.
	/// </summary>
	float unlockTime;
	GameObject locked;
	public Image lockerCursor;
	RectTransform lockerCursorRT;

    DronePhysics dPhysics;

	/// <summary>
	/// Screen centre divided by the canvas scale, in the same units as anchoredPosition.
	/// </summary>
	Vector2 CENTER_SCREEN;

	/// <summary>
	/// Hides both weapon buttons and re-shows the switch button if any slot, slot 0 included,
	/// starts with saved ammo. The special-weapon button stays hidden until UpdateAmmo activates
	/// it.
	/// </summary>
	public override void ReadAmmo()
	{
		switchWeapon.SetActive(false);
        otherWeaponButton.SetActive(false);
        for (int i = 0; i < initAmmoCount.Length; i++)
		{
			initAmmoCount[i] = PlayerInfo.GetWeaponAmmo((Constants.Weapons)i);
			ammoCount[i] = initAmmoCount[i];

			if (initAmmoCount[i] > 0)
				switchWeapon.SetActive(true);
		}
	}

	public override void SetDrone(IDrone drone)
	{
		maxLockDistanceSqr = maxLockDistance * maxLockDistance;
		lockerCursorRT = lockerCursor.GetComponent<RectTransform>();
		crossImage = cross.GetComponent<Image>();
		SetMessage(null);
        tutorial.Hide();
		missionCompletePopup.SetActive(false);

		// Screen.width / 2 is integer division before dividing by scale; e.g. 1920x1080 at scale 2
		// gives (480, 270).
		CENTER_SCREEN = new Vector2(Screen.width / 2 / transform.localScale.x, Screen.height / 2 / transform.localScale.y);

		this.drone = drone;
		drone.SetJoystick(this);

        dPhysics = drone.GetComponent<DronePhysics>();

        WeaponController droneFire = drone.GetMachineGun();
		droneFire.SetUI(this);

		ReadAmmo();

        // GetOrAddComponent reuses a trigger already on the button, and the entries below are
        // appended to its list rather than replacing it.
        triggerMachineGun = fireButton.transform.GetOrAddComponent<EventTrigger>();

        EventTrigger.Entry entryMGPress = new EventTrigger.Entry();
        entryMGPress.eventID = EventTriggerType.PointerDown;
        entryMGPress.callback.AddListener((eventData) => { droneFire.OnFireDown(); });
        triggerMachineGun.triggers.Add(entryMGPress);

        EventTrigger.Entry entryMGRelease = new EventTrigger.Entry();
        entryMGRelease.eventID = EventTriggerType.PointerUp;
        entryMGRelease.callback.AddListener((eventData) => { droneFire.OnFireUp(); });
        triggerMachineGun.triggers.Add(entryMGRelease);

        triggerOtherWeapon = otherWeaponButton.transform.GetOrAddComponent<EventTrigger>();
        
        EventTrigger.Entry entryPress = new EventTrigger.Entry();
        entryPress.eventID = EventTriggerType.PointerDown;
        entryPress.callback.AddListener((eventData) => {
            // The lambda reads choosenWeaponId and choosenWeapon when the button is pressed, not
            // when the listener was registered.
            if (ammoCount[choosenWeaponId] > 0)
            {
                Analytics.LogEvent("ShotExtraWeapon", new Dictionary<string, object>
                {
                    { "Id", Constants.currentScene },
                    { "Weapon", choosenWeapon.ToString() }
                });

                // Auto rockets fire at the locked transform only after a lock has completed
                // (unlockTime set and reached); every other weapon fires with the locked transform
                // if there is one.
                if (choosenWeapon != Constants.Weapons.RocketAuto || (Time.time >= unlockTime && unlockTime > 0))
                {
                    droneFire.OnFireDownSpec(choosenWeapon, locked != null ? locked.transform : null);
                }
                else if (choosenWeapon == Constants.Weapons.RocketAuto)
                {
                    // An incomplete lock fires a simple rocket instead. SpendAmmo(RocketSimple,
                    // -1) adds one simple rocket and SpendAmmo(RocketAuto, 1) takes one auto
                    // rocket from the counts.
                    droneFire.OnFireDownSpec(Constants.Weapons.RocketSimple, null);
                    WorldManager.instance.fightUI.SpendAmmo(Constants.Weapons.RocketSimple, -1);
                    WorldManager.instance.fightUI.SpendAmmo(Constants.Weapons.RocketAuto, 1);
                }
            }
            else if (ammoCount[choosenWeaponId] <= 0 && canRefillAtLevel)
                ShowRefillDialog();
        });
        triggerOtherWeapon.triggers.Add(entryPress);

        EventTrigger.Entry entryRelease = new EventTrigger.Entry();
        entryRelease.eventID = EventTriggerType.PointerUp;
        // Passes the weapon chosen at release time to the release call.
        entryRelease.callback.AddListener((eventData) => { droneFire.OnFireUpSpec(choosenWeapon); });
        triggerOtherWeapon.triggers.Add(entryRelease);

        missionText.text = Localizator.s("mission_" + WorldManager.instance.mission).ToUpper();

		// Starts from slot 1 and selects the next slot after it that has saved ammo, then
		// refreshes the HUD.
		SwitchWeaponReal();
	}

	/// <summary>
	/// The shop callbacks reopen the refill offer, which is shown again with the current premium
	/// balance.
	/// </summary>
	void OnShopClosed()
	{
		ShowRefillDialog();
	}

	void OnBuySuccess()
	{
		Analytics.LogEvent("RefillBuyPremium", new Dictionary<string, object>
		{
			{ "Id", Constants.currentScene },
			{ "Weapon", choosenWeapon.ToString() },
            { "Buyed", ShopWindow.lastBuyedItem }
        });

		ShowRefillDialog();
	}

	void ShowRefillDialog()
	{
		// Returns silently while another popup is open, so popups never stack.
		if (Popup.IsVisible())
			return;
			
		int price = WeaponList.GetFlightPrice(choosenWeapon);
		int refillCnt = WeaponList.GetFlightCount(choosenWeapon);

        // With enough premium money the popup sells refillCnt rounds for price. Otherwise it
        // offers the premium shop, whose buy button opens the shop without resuming; the shop
        // callbacks then reopen this dialog.
        if (PlayerInfo.Get(PlayerInfo.Param.PremiumMoney) >= price)
        {
            PauseGame();
			TopPanel.Show();

			Popup.Show(PopupBuilder.Create().SetText(string.Format(Localizator.s("refill_info"), refillCnt))
				.SetFirstButton(Localizator.s("buy_for"), () =>
				{
					PlayerInfo.Add(PlayerInfo.Param.PremiumMoney, -price);
					// Adds to the live count of the weapon chosen at click time; e.g. 0 rounds
					// plus a refillCnt of 5 leaves 5.
					ammoCount[choosenWeaponId] += refillCnt;

					UpdateAmmo();
					ResumeGame();
					TopPanel.Hide();

					Analytics.LogEvent("RefillButton", new Dictionary<string, object>
					{
						{ "Id", Constants.currentScene },
						{ "Weapon", choosenWeapon.ToString() }
					});
				}, WeaponList.GetMoneySpriteFlight(choosenWeapon), price.ToString()).SetFirstButtonValueColor(Constants.PRICE_WINGS_COLOR)
				.SetCloseButton(true, () =>
				{
					ResumeGame();
					TopPanel.Hide();
				}).SetCanBackgroundClose(true));
        }
        else
        {
            PauseGame();
			TopPanel.Show();

			Popup.Show(PopupBuilder.Create().SetText(Localizator.s("refill_no_premium"))
				.SetFirstButton(Localizator.s("buy"), () =>
				{
					ShopWindow.ShowPremium(OnShopClosed, OnBuySuccess, null);

					Analytics.LogEvent("RefillGoShop", new Dictionary<string, object>
					{
						{ "Id", Constants.currentScene },
						{ "Weapon", choosenWeapon.ToString() }
					});
				}, WeaponList.GetMoneySpriteFlight(choosenWeapon), string.Empty).SetFirstButtonValueColor(Constants.PRICE_WINGS_COLOR)
				.SetCloseButton(true, () =>
				{
					ResumeGame();
					TopPanel.Hide();
				}).SetCanBackgroundClose(true));
        }
	}

	public void ShowMissionInfo()
	{
		PauseGame();

		Popup.Show(PopupBuilder.Create().SetTitle(MissionList.GetName(Constants.currentScene)).SetText(MissionList.GetDescr(Constants.currentScene))
			.SetFirstButton(Localizator.s("button_ok"), () =>
			{
				ResumeGame();
			}, null, null).SetCloseButton(true, () => { ResumeGame(); }).SetCanBackgroundClose(true));
	}


	/// <summary>
	/// MachineGunTower skips its Update while the time scale is 0, so enemy fire stops too.
	/// </summary>
	public override void PauseGame()
	{
		Time.timeScale = 0;
	}

	public override void ResumeGame()
	{
		Time.timeScale = 1;
	}

	/// <summary>
	/// Always shows the pause window and top panel but stops time only when
	/// WorldManager.pauseGameAtPopups is set. The close callback resumes either way.
	/// </summary>
	public void ShowPause()
	{
        SoundManager.Play("click");

        WindowPauseController.Show(() => {
			ResumeGame();
			TopPanel.Hide();
		}, false);

		TopPanel.Show();

		if(WorldManager.pauseGameAtPopups)
			PauseGame();
	}

	/// <summary>
	/// A negative cnt adds ammo, and counts may go below zero. Returns true only while rounds
	/// remain; e.g. spending 1 of 1 leaves 0 and returns false.
	/// </summary>
	public override bool SpendAmmo(Constants.Weapons ofType, int cnt = 1)
	{
		ammoCount[(int)ofType] -= cnt;
		UpdateAmmo();

		return ammoCount[(int)ofType] > 0;
	}

	/// <summary>
	/// Returns the live array, so changes made by callers alter the counts the HUD shows.
	/// </summary>
	public override int[] GetAmmo()
	{
		return ammoCount;
	}

    /// <summary>
    /// On the bottom camera, selects the bomb and remembers the previous weapon in oldW, as long as
    /// bombs had saved ammo at start. Leaving that camera restores oldW once. UpdateUI runs
    /// afterwards because SetWeapon only refreshes the ammo display.
    /// </summary>
    public void ChangeCam()
    {
		WorldManager.instance.droneCamera.ToggleCam();

            //Если на кастомной камере - нашли бомбу, ставим
        if (WorldManager.instance.droneCamera.GetCurrentCam() == DroneCameraController.CamType.Bottom)
        {
            if (initAmmoCount[(int)Constants.Weapons.Bomb] > 0)
            {
                oldW = choosenWeapon;
                SetWeapon(Constants.Weapons.Bomb);
            }
        }
        else
        {
            if (oldW != Constants.Weapons.None)
            {
                SetWeapon(oldW);
                oldW = Constants.Weapons.None;
            }
        }

        UpdateUI();
    }

	/// <summary>
	/// Enables or disables both fire triggers and the joystick, and shows or hides the joystick,
	/// camera button, weapon, health and mission groups together.
	/// </summary>
	public override void SetControlEnabled(bool isEnabled)
	{
		if (!isEnabled)
		{
			triggerMachineGun.enabled = false;
            triggerOtherWeapon.enabled = false;

            joystick.enabled = false;
			joystick.gameObject.SetActive(false);
			toggleCam.gameObject.SetActive(false);
			shootings.gameObject.SetActive(false);
			healthAll.gameObject.SetActive(false);
			missionInfo.gameObject.SetActive(false);
		}
		else
		{
			triggerMachineGun.enabled = true;
			triggerOtherWeapon.enabled = true;

			joystick.enabled = true;
			joystick.gameObject.SetActive(true);
			toggleCam.gameObject.SetActive(true);
			shootings.gameObject.SetActive(true);
			healthAll.gameObject.SetActive(true);
			missionInfo.gameObject.SetActive(true);
		}
	}

	public override VirtualJoystick GetJoystick()
	{
		return joystick;
	}

	public override GameObject GetFire()
	{
		return fireButton;
	}

	/// <summary>
	/// Has three outcomes. With rounds left, it shows the weapon cursor icon if a sprite exists.
	/// With none left, it shows the refill icon if refills are allowed and the weapon had saved
	/// ammo. Otherwise it hides the special-weapon button.
	/// </summary>
	void UpdateAmmo()
	{
		ammoCountText.text = ammoCount[choosenWeaponId].ToString();

        otherWeaponButton.SetActive(true);

        if (ammoCount[choosenWeaponId] > 0)
		{
			refillIcon.SetActive(false);
			shotAddIcon.gameObject.SetActive(true);

            if (weaponCursors[choosenWeaponId] != null)
            {
                shotAddIcon.gameObject.SetActive(true);
                shotAddIcon.sprite = weaponCursors[choosenWeaponId];
            }
            else
            {
                shotAddIcon.gameObject.SetActive(false);
            }
		}
		else if (canRefillAtLevel && initAmmoCount[choosenWeaponId] > 0)
		{
			refillIcon.SetActive(true);
			shotAddIcon.gameObject.SetActive(false);
		}
		else
		{
			otherWeaponButton.SetActive(false);
        }
    }

	public override void UpdateUI()
	{
        if (drone == null)
            return;

        // The health fill is the ratio of current to maximum health; e.g. 30 of 120 gives 0.25.
        health.fillAmount = drone.GetParam(DroneParam.Health) / drone.GetParam(DroneParam.MaxHealth);
		switchWeaponIcon.sprite = weaponButtons[choosenWeaponId];
        if(weaponCursors[choosenWeaponId] != null)
            crossImage.sprite = weaponCursors[choosenWeaponId];
        else
            crossImage.sprite = weaponCursors[0];

        UpdateAmmo();
	}

	/// <summary>
	/// Updates only the ammo display; icons and the crosshair change on the next UpdateUI.
	/// </summary>
	public override void SetWeapon(Constants.Weapons w)
	{
		choosenWeaponId = (int)w;
		choosenWeapon = w;

		UpdateAmmo();
	}

	/// <summary>
	/// Searches the slots cyclically after the current one, wrapping to 0, for one whose saved ammo
	/// is above zero. If the search comes back to the current slot, that slot is kept. E.g. current
	/// slot 1 with saved ammo [0,5,0,3] selects 3, and from 3 it wraps back to 1.
	/// </summary>
	public void SwitchWeaponReal()
	{
		int index = choosenWeaponId;
		int candidate = index;
		while (index == choosenWeaponId)
		{
			candidate++;

            if (candidate >= ammoCount.Length)
				candidate = 0;

			if (candidate == choosenWeaponId)
				break;

			if (initAmmoCount[candidate] > 0)
				index = candidate;
		}

		choosenWeaponId = index;
        SoundManager.Stop("locker");

        choosenWeapon = (Constants.Weapons)choosenWeaponId;

        UpdateUI();
	}

	public override void SwitchWeapon()
	{
        SoundManager.Play("switch");
		SwitchWeaponReal();
	}

	public void Update()
	{
		if (WorldManager.instance.GetDrone() == null)
		{
            cross.gameObject.SetActive(false);
            return;
        }

        // Velocity divided by 8 is shown with one decimal and distance divided by 1000 with three;
        // e.g. a velocity of 400 displays 50.0.
        distanceText.text = (WorldManager.instance.GetDrone().GetVelocity() / 8).ToString("0.0") + " " + Localizator.s("km_h") + "\n"
			+ (WorldManager.instance.GetDrone().GetDistance() / 1000).ToString("0.000") + " " + Localizator.s("km");

        // On other cameras, the crosshair tracks the projection of a point 100 units ahead of the
        // drone, and bombs hide it. On the bottom camera, only bombs show it, fixed at the screen
        // centre.
        if (WorldManager.instance.droneCamera.GetCurrentCam() != DroneCameraController.CamType.Bottom)
        {
            if(choosenWeapon == Constants.Weapons.Bomb)
                cross.gameObject.SetActive(false);
            else {
    			Vector3 aimPoint = WorldManager.instance.GetDrone().GetPosition() + WorldManager.instance.GetDrone().GetForward() * 100f;
    			cross.anchoredPosition = GetScreenPosition( aimPoint );
    			cross.gameObject.SetActive(true);
            }
        }
		else
        {
            if (choosenWeapon == Constants.Weapons.Bomb)
            {
                cross.gameObject.SetActive(true);
                cross.anchoredPosition = CENTER_SCREEN;
            }
            else
            {
                cross.gameObject.SetActive(false);
            }
        }
		#region Таргетинг
		// Lock-on runs only while auto rockets are chosen and have rounds. The cursor fill is 1 -
		// remaining/2, capped at 1; e.g. 1.5 s left gives 0.25.
		if (choosenWeapon == Constants.Weapons.RocketAuto && ammoCount[choosenWeaponId] > 0)
		{
			if (unlockTime > 0)
				lockerCursor.fillAmount = Mathf.Min(1, 1f - (unlockTime - Time.time) / 2f);
			float min = float.MaxValue;
			GameObject resultTarget = null;
			// Considers only vehicles whose projection falls in the camera's pixel range. A
			// vehicle replaces the pick when it is closer to the crosshair than any seen so far
			// and within maxLockDistance. Once the already locked object is picked, the scan
			// stops, so the lock is kept.
			foreach (var t in WorldManager.instance.GetVechicles())
			{
				if (t == null)
					continue;

				Vector2 screenPos = GetScreenPosition(t.transform.position);
				if (screenPos.x >= 0 && screenPos.x < WorldManager.instance.droneCamera.GetCamera().pixelWidth &&
					screenPos.y >= 0 && screenPos.y < WorldManager.instance.droneCamera.GetCamera().pixelHeight)
				{
					float sqrDist = (screenPos - cross.anchoredPosition).sqrMagnitude;
					if (sqrDist < min || resultTarget == locked)
					{
						if (sqrDist < maxLockDistanceSqr)
						{
							resultTarget = t.gameObject;
							min = sqrDist;
							lockerCursorRT.anchoredPosition = cross.anchoredPosition;
							if (resultTarget == locked)
								break;
						}
					}
				}
			}
			if (resultTarget != null)
			{
				// A new target restarts the sound and the two-second timer. Keeping the same
				// target leaves the timer running.
				if (resultTarget != locked)
				{
					SoundManager.Stop("locker");
                    SoundManager.Play("locker");

                    locked = resultTarget;
					unlockTime = Time.time + 2;
					lockerCursor.fillAmount = 0;
					lockerCursor.gameObject.SetActive(true);
				}
			}
			else
			{
				// With no vehicle in range, the lock, the timer and the cursor are all cleared.
				SoundManager.Stop("locker");
				unlockTime = 0;
				locked = null;
				lockerCursor.gameObject.SetActive(false);
			}
		}
		else
			lockerCursor.gameObject.SetActive(false);
		#endregion
	}

	/// <summary>
	/// Points behind the camera return (-100, -100), which fails the on-screen checks in Update.
	/// Other points are divided by the canvas scale; e.g. screen x 800 at scale 2 gives 400.
	/// </summary>
	public override Vector2 GetScreenPosition(Vector3 position)
	{
		Vector3 pos = WorldManager.instance.droneCamera.GetCamera().WorldToScreenPoint(position);
		if (pos.z < 0)
			return -100 * Vector2.one;
		float x = pos.x / transform.localScale.x;
		float y = pos.y / transform.localScale.y;
		return new Vector2(x, y);
	}

	/// <summary>
	/// Creates the enemy or friend label under this canvas, points it at the target and registers
	/// the target on the radar. If the target has no TargetLabel child, one is loaded from
	/// Resources and attached at its origin before Init.
	/// </summary>
	public override void AddLabel(GameObject target, bool isEnemy = true)
	{
		GameObject go = null;

		if (isEnemy) {
			go = Instantiate(enemyLabelTpl);
		}
		else {
			go = Instantiate(friendLabelTpl);
		}
		go.transform.SetParent(transform);
		go.GetComponent<EnemyLabel>().target = target.transform;
		go.SetActive(true);

		radar.AddTarget(target.transform, isEnemy);
		TargetLabel tLabel = target.GetComponentInChildren<TargetLabel>();
		if(tLabel == null)
		{
			GameObject labelObject = (GameObject)Instantiate(Resources.Load("UI/TargetLabel"));
            labelObject.transform.SetParent(target.transform);
            labelObject.transform.localPosition = Vector3.zero;
            labelObject.transform.localScale = Vector3.one;

            tLabel = labelObject.GetComponent<TargetLabel>();
        }
		tLabel.Init();
	}

	/// <summary>
	/// Stops the flight sounds, disables the controls, switches to the main camera with blur, then
	/// shows the victory popup and clears any message.
	/// </summary>
	public override void ShowMissionComplete()
	{
        SoundManager.Stop("drone");
        SoundManager.Stop("fight_music");
        SoundManager.Play("victory");

        SetControlEnabled(false);

		WorldManager.instance.droneCamera.SetMainCam();
	
		WorldManager.instance.droneCamera.GetCamera().GetComponent<BlurOptimized>().enabled = true;

		missionCompletePopup.SetActive(true);
		SetMessage(null);
	}

	public override void ShowMissionFail()
	{
        SoundManager.Stop("drone");
        SoundManager.Stop("fight_music");
        SoundManager.Play("defeat");

        SetControlEnabled(false);
        
        WorldManager.instance.droneCamera.SetMainCam();
        WorldManager.instance.droneCamera.GetCamera().GetComponent<BlurOptimized>().enabled = true;

        SetMessage(null);

        // The failure popup offers restore-and-restart or a return to the hangar, both handled
        // through WorldManager.
        Popup.Show(PopupBuilder.Create().SetTitle(Localizator.s("mission_failed")).SetText(Localizator.s( "lost_weapon" ) )
			.SetFirstButton(Localizator.s("restore_restart"), () => { RestoreRestart(); }, null, null)
			.SetSecondButton(Localizator.s("return_hangar"), () => { GoHangar(); }, null, null)
			.SetAdsIcon( true ));
    }

    public void GoHangar()
    {
        WorldManager.instance.GoHangar();
    }

    public void RestoreRestart()
    {
        WorldManager.instance.RestoreRestart();
    }

	/// <summary>
	/// Counts the skipped tutorial as a completed mission before hiding it.
	/// </summary>
	public void SkipTutorial()
	{
        WorldManager.instance.MissionComplete(true);
        WorldManager.instance.tutorial.Hide();
    }

	public override TutorialHighlight GetTutorial()
	{
		return tutorial;
	}

	/// <summary>
	/// Null hides the message field; any other value shows it with that text.
	/// </summary>
	public override void SetMessage(string msg)
	{
		if(msg != null)
		{
			this.msg.gameObject.SetActive(true);
			this.msg.text = msg;
		}
		else
        {
			this.msg.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Holds the weapon chosen before ChangeCam switched to bombs; None means there is nothing to
    /// restore.
    /// </summary>
    Constants.Weapons oldW = Constants.Weapons.None;
}
