/*
 * Plays the menu scene end to end through the Game and EngineHost helpers. Each test starts a
 * fresh game, optionally seeding saved prefs in a callback before the menu reads them, then clicks
 * named objects, advances simulated time and checks shown windows, label texts, saved values and
 * log lines. Game.NoErrors at the end of most tests turns any logged error into a failure. The
 * tests without a number call MissionList, GiftList, the shop's buyer and ShowAd directly to pin
 * the counting and unlocking rules the click tests rest on. Money, fuel and prefs carry over
 * between steps within a test, so the order of clicks matters.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using Param = PlayerInfo.Param;
using State = MissionList.MissionState;

namespace Tests
{
    /// <summary>
    /// The menu's jobs, each played through the "UI" scene as a user would, then the
    /// rules they rest on.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Exact log lines the ad code writes; Game.Count tallies matching lines, so these must
        /// match character for character.
        /// </summary>
        const string AdMob = "AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_ID shown";
        const string DordevelAd = "DordevelAds: interstitial shown";

        /// <summary>
        /// Encodes a moment that many seconds in the past as the fuel clock stores it, the string
        /// of DateTime.ToBinary; fractions are kept, so 700.5 leaves an extra half second that
        /// shows up in the countdowns below.
        /// </summary>
        static string DateAgo(double seconds) => DateTime.Now.AddSeconds(-seconds).ToBinary().ToString();

        /// <summary>
        /// The local calendar day shifted by offset, formatted with the invariant culture as
        /// yyyy-MM-dd so the string the gift code compares does not depend on the machine's
        /// culture.
        /// </summary>
        static string Day(int offset) => DateTime.Now.Date.AddDays(offset).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        // 1
        [Fact]
        public void StartScreen_StartShowsHangar_MoreGamesAsksStoreSearch()
        {
            // No seed, so the default values of a fresh save apply; the start screen shows without
            // the main window.
            Game.Start();
            Assert.Equal("start", Game.Text("button_start_text"));
            Assert.False(Game.Shown("main"));

            Game.Click("button_more");
            // More games leaves the start screen up and only logs an OpenURL to a store search.
            Assert.Contains(EngineHost.Log, l => l.StartsWith("OpenURL: market://search?q="));
            Assert.True(Game.Shown("start"));

            Game.Click("button_start");
            Assert.False(Game.Shown("start"));
            Assert.True(Game.Shown("hangar"));
            // The hangar lists four upgrade rows, hangar_pref0 to hangar_pref3 in order; row 0 is
            // Speed at level 0 of 5, and its first level costs 500.
            Assert.Equal(new[] { "hangar_pref0", "hangar_pref1", "hangar_pref2", "hangar_pref3" }, Game.Children("hangar_inner"));
            Assert.Equal("Speed", Game.Text("hangar_pref0/hangar_inner_text"));
            Assert.Equal("0/5", Game.Text("hangar_pref0/hangar_inner_progress"));
            Assert.Equal("500", Game.Text("hangar_pref0/hangar_inner_buy_price"));
            // The hint text fills in after a delay; six simulated seconds are enough for it to
            // read the upgrade prompt.
            EngineHost.Wait(6);
            Assert.StartsWith("Upgrade your drone", Game.Text("general_text"));
            Game.NoErrors();
        }

        // 2
        [Fact]
        public void NextAndBack_StepThroughStages_EscapeQuitsFromMainWindow()
        {
            Game.Start();
            Game.Click("button_start");
            Game.Click("button_next");
            Assert.True(Game.Shown("weapon"));
            Assert.False(Game.Shown("hangar"));
            // The top label of the current stage turns white, checked here on the weapon stage
            // after one Next.
            Assert.Equal(Color.white, Game.Find("top_weapon").GetComponent<UnityEngine.UI.Text>().color);
            Game.Click("button_next");
            Assert.True(Game.Shown("mission"));
            // On the last stage Next reads START and launches a mission.
            Assert.Equal("START", Game.Text("button_next_text"));

            Game.Click("button_back");
            Assert.True(Game.Shown("weapon"));
            Game.Click("button_back");
            Assert.True(Game.Shown("hangar"));
            Game.Click("button_back");
            Assert.True(Game.Shown("start"));
            Assert.False(Game.Shown("main"));

            // Escape on the start screen steps back (it stays there); on the main window it quits.
            Game.Key(KeyCode.Escape);
            Assert.True(Game.Shown("start"));
            Assert.False(Game.Logged("Quit"));
            // Start reopens the hangar, so the next Escape is pressed with the main window up.
            Game.Click("button_start");
            Game.Key(KeyCode.Escape);
            Assert.True(Game.Logged("Quit"));
            Game.NoErrors();
        }

        // 3
        [Fact]
        public void Hangar_BuyLevel_TooLittleMoneyLeadsToShop_TopLevelHasNoBuyButton()
        {
            // 600 money, and Reload seeded at level 5, the top, so row 2 (Reload) shows MAX and
            // has no buy button.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.Money, 600);
                PlayerInfo.Set(Param.Reload, 5);
            });
            Game.Click("button_start");
            Assert.False(Game.Shown("hangar_pref2/hangar_inner_buy"));
            Assert.Equal("MAX", Game.Text("hangar_pref2/hangar_inner_buyed"));
            Assert.Equal("5/5", Game.Text("hangar_pref2/hangar_inner_progress"));

            // Speed level 1 costs 500: 600 − 500 leaves 100, the row shows 1/5, and the next price
            // of 1,000 is formatted with group separators.
            Game.Click("hangar_pref0/hangar_inner_buy");
            Assert.Equal(1f, PlayerInfo.Get(Param.Speed));
            Assert.Equal(100f, PlayerInfo.Get(Param.Money));
            Assert.Equal("1/5", Game.Text("hangar_pref0/hangar_inner_progress"));
            Assert.Equal("1,000", Game.Text("hangar_pref0/hangar_inner_buy_price"));
            Assert.Equal("100", Game.Text("main_money"));

            // 1,000 exceeds the 100 left, so neither the level nor the money changes and the
            // not-enough-money popup opens.
            Game.Click("hangar_pref0/hangar_inner_buy");
            Assert.Equal(1f, PlayerInfo.Get(Param.Speed));
            Assert.Equal(100f, PlayerInfo.Get(Param.Money));
            Assert.Equal("Not enough money", Game.Text("popup_title"));
            // The popup's first button closes it and opens the shop on the money tab, the currency
            // this upgrade is priced in.
            Game.Click("popup_first");
            Assert.False(Game.Shown("Popup"));
            Assert.True(Game.Shown("ShopScreen"));
            Assert.Equal(Constants.ShopStages.Money, Constants.shopStage);
            Game.NoErrors();
        }

        // 4
        [Fact]
        public void Weapons_BuyForMoneyAndPremium_TooLittleLeadsToShop()
        {
            // 600 money and 30 premium are exactly the prices of the two weapons bought below, so
            // both balances end at zero.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.Money, 600);
                PlayerInfo.Set(Param.PremiumMoney, 30);
            });
            Game.Click("button_start");
            Game.Click("button_next");
            // Seven weapon cells; cell 3 is the rocket.
            Assert.Equal(7, Game.Children("weapon_inner").Length);
            Assert.Equal("Rocket", Game.Text("weapon_num3/weapon_cell_name"));

            // The rocket costs all 600 money and grants 10 ammo; a bought cell hides its buy
            // button and shows Bought.
            Game.Click("weapon_num3/weapon_cell_buy");
            Assert.Equal(10, PlayerInfo.GetWeaponAmmo(Constants.Weapons.RocketSimple));
            Assert.Equal(0f, PlayerInfo.Get(Param.Money));
            Assert.False(Game.Shown("weapon_num3/weapon_cell_buy"));
            Assert.Equal("Bought", Game.Text("weapon_num3/weapon_cell_buyed"));

            // Cell 5 is priced in premium money: the 30 buys 3 Electromagnet ammo.
            Game.Click("weapon_num5/weapon_cell_buy");
            Assert.Equal(3, PlayerInfo.GetWeaponAmmo(Constants.Weapons.Electromagnet));
            Assert.Equal(0f, PlayerInfo.Get(Param.PremiumMoney));
            Assert.Equal("Bought", Game.Text("weapon_num5/weapon_cell_buyed"));

            // With premium at 0 the AirSupport buy fails, grants no ammo, and the popup leads to
            // the premium tab.
            Game.Click("weapon_num6/weapon_cell_buy");
            Assert.Equal(0, PlayerInfo.GetWeaponAmmo(Constants.Weapons.AirSupport));
            Assert.Equal("Not enough money", Game.Text("popup_title"));
            Game.Click("popup_first");
            Assert.True(Game.Shown("ShopScreen"));
            Assert.Equal(Constants.ShopStages.Premium, Constants.shopStage);
            Game.NoErrors();
        }

        // 5
        [Fact]
        public void MissionMap_OpenLockedCompleted_SavedCompletionsUnlock_OldSaveMigrates()
        {
            // Tutorial01 and Mission01 are saved as completed before the menu reads them.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set("Tutorial01", 1);
                PlayerInfo.Set("Mission01", 1);
            });
            Game.Click("button_start");
            Game.Click("button_next");
            Game.Click("button_next");
            // The mission texts fill in after a delay; four simulated seconds are waited before
            // reading them.
            EngineHost.Wait(4);
            // Opens on the first open mission from Mission01 on: Mission02 (id 3).
            Assert.Equal("Outpost", Game.Text("general_mission_text"));
            Assert.Equal("Ready to fight", Game.Text("general_state_text"));
            Assert.True(Game.Shown("button_next"));
            Assert.False(Game.Shown("mission1"));
            Assert.True(Game.Shown("mission2"));

            // mission7 is Mission01's button: its saved flag makes it Completed, selecting it sets
            // currentScene to 6, and a completed mission can still be started.
            Game.Click("mission7");
            EngineHost.Wait(2);
            Assert.Equal("Completed", Game.Text("general_state_text"));
            Assert.Equal(6, Constants.currentScene);
            Assert.True(Game.Shown("button_next"));

            // Opened by Mission01's saved completion.
            Game.Click("mission9");
            EngineHost.Wait(2);
            Assert.Equal("Ready to fight", Game.Text("general_state_text"));

            // mission10 stays locked with only these flags saved, so it reads Locked and START is
            // hidden.
            Game.Click("mission10");
            EngineHost.Wait(4);
            Assert.StartsWith("Locked", Game.Text("general_state_text"));
            Assert.False(Game.Shown("button_next"));
            Game.NoErrors();

            // A save of the version before the tutorials: its first mission, done, at index 1.
            Game.Start(seed: () =>
            {
                // Deleting the migration key makes this launch migrate; afterwards the key reads 0
                // (read with the extra true argument), Tutorial02 is cleared, and Mission01 and
                // Mission06 both read 1.
                PlayerPrefs.DeleteKey("migration");
                PlayerInfo.Set("Tutorial02", 1);
                PlayerInfo.Set("Mission01", 1);
            });
            Assert.Equal(0f, PlayerInfo.Get("migration", true));
            Assert.Equal(1f, PlayerInfo.Get("Mission01"));
            Assert.Equal(1f, PlayerInfo.Get("Mission06"));
            Assert.Equal(0f, PlayerInfo.Get("Tutorial02"));
        }

        // 6
        [Fact]
        public void StartMission_WithoutFuelPopupClosesOrOpensFuelShop_WithFuelFightLoads()
        {
            // 4 fuel against a start cost of 5, the price shown on START.
            Game.Start(seed: () => PlayerInfo.Set(Param.CurrentFuel, 4));
            Game.Click("button_start");
            Game.Click("button_next");
            Game.Click("button_next");
            Assert.Equal("5", Game.Text("button_next_price"));

            Game.Click("button_next");
            // With too little fuel the UI scene stays active and the fuel popup opens instead of a
            // fight.
            Assert.True(Game.Shown("FuelPopup"));
            Assert.Equal("Out of fuel", Game.Text("fuel_popup_head"));
            Assert.Equal("UI", EngineHost.ActiveSceneName);
            // Close returns to the mission stage; the popup's shop button opens the shop on the
            // fuel tab.
            Game.Click("button_fuel_close");
            Assert.False(Game.Shown("FuelPopup"));
            Assert.True(Game.Shown("mission"));

            Game.Click("button_next");
            Game.Click("button_fuel_shop");
            Assert.False(Game.Shown("FuelPopup"));
            Assert.True(Game.Shown("ShopScreen"));
            Assert.Equal(Constants.ShopStages.Fuel, Constants.shopStage);
            // shop_cell12, the first fuel pack, adds 5: 4 + 5 = 9, shown against the tank of 50.
            Game.Click("shop_cell12");
            Assert.Equal(9f, PlayerInfo.Get(Param.CurrentFuel));
            Assert.Equal("9/50", Game.Text("main_fuel"));
            Game.Click("popup_close");

            // Now 9 ≥ 5, so START spends 5, leaving 4, and after five engine steps Mission01 is
            // the active scene.
            Game.Click("button_next");
            EngineHost.Step(5);
            Assert.Equal("Mission01", EngineHost.ActiveSceneName);
            Assert.Equal(4f, PlayerInfo.Get(Param.CurrentFuel));
        }

        // 7
        [Fact]
        public void FuelClock_RefillsPerIntervalSinceSavedDate_CountsDown_FloatWindow()
        {
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.CurrentFuel, 40);
                PlayerPrefs.SetString("fuel_date", DateAgo(700.5));
            });
            Game.Click("button_start");
            // 700 s: two units, and 100 s already run of the third.
            Assert.Equal(42f, PlayerInfo.Get(Param.CurrentFuel));
            Assert.Equal("42/50", Game.Text("main_fuel"));
            // The interval is 300 s, so the countdown is 300 − 100.5 = 199.5 s, shown truncated as
            // 03:19.
            Assert.Equal("03:19", Game.Text("main_fuel_time"));

            // The clock button opens a float window with the same countdown; it hides again within
            // two seconds.
            Game.Click("button_fuel_clock");
            Assert.Equal("Next free fuel in\n03:19", Game.Text("float_window_time"));
            EngineHost.Wait(2);
            Assert.False(Game.Shown("float_window"));
            // 62 seconds after the first reading, 199.5 − 62 = 137.5 s shows as 02:17.
            EngineHost.Wait(60);
            Assert.Equal("02:17", Game.Text("main_fuel_time"));
            Game.NoErrors();
        }

        // 8
        [Fact]
        public void Shop_TabsListPacks_StorePackUnpaid_VideoPackPays_LabelsShowBalances()
        {
            // A default save holds 1000 money.
            Game.Start();
            Game.Click("button_start");
            // The money tab lists cells 0 to 5; each tab swaps in its own range, 6 to 11 for
            // premium and 12 to 17 for fuel.
            Game.Click("button_shop_money");
            Assert.True(Game.Shown("ShopScreen"));
            Assert.Equal(new[] { "shop_cell0", "shop_cell1", "shop_cell2", "shop_cell3", "shop_cell4", "shop_cell5" }, Game.Children("shop_popup_scroll_inner"));
            Assert.Equal("5,000,000", Game.Text("shop_cell1/shop_popup_money_cell_text"));

            // A store pack sends a purchase request, and while it stays unpaid the money stays at
            // 1000.
            Game.Click("shop_cell1");
            Assert.True(Game.Logged("Store: purchase of money_pack_5000k requested"));
            Assert.True(Game.Logged("Store: money_pack_5000k not paid"));
            Assert.Equal(1000f, PlayerInfo.Get(Param.Money));

            // Cell 0 is paid by a rewarded video and adds 300.
            Game.Click("shop_cell0");
            Assert.True(Game.Logged("UnityAds: rewarded video add_money watched"));
            Assert.Equal(1300f, PlayerInfo.Get(Param.Money));
            Assert.Equal("1,300", Game.Text("main_money"));

            Game.Click("shop_popup_button_premium");
            Assert.Equal(new[] { "shop_cell6", "shop_cell7", "shop_cell8", "shop_cell9", "shop_cell10", "shop_cell11" }, Game.Children("shop_popup_scroll_inner"));
            // With payForTests set, store packs come back paid, so cell 7 credits 10,000 premium.
            Dordevel.Purchasing.Purchaser.payForTests = true;
            Game.Click("shop_cell7");
            Assert.Equal(10000f, PlayerInfo.Get(Param.PremiumMoney));
            Assert.Equal("10,000", Game.Text("main_premium"));

            Game.Click("shop_popup_button_fuel");
            Assert.Equal(new[] { "shop_cell12", "shop_cell13", "shop_cell14", "shop_cell15", "shop_cell16", "shop_cell17" }, Game.Children("shop_popup_scroll_inner"));
            // popup_close shuts the whole shop screen.
            Game.Click("popup_close");
            Assert.False(Game.Shown("ShopScreen"));
            Game.NoErrors();
        }

        // 9
        [Fact]
        public void DailyGift_ShownOnHangarOnceADay_TakingPays()
        {
            // The gift has not been taken today, so the hangar opens the gift popup showing the
            // first gift of 200.
            Game.Start();
            Game.Click("button_start");
            Assert.True(Game.Shown("gift"));
            Assert.Equal("200 ", Game.Text("gift_popup_frame_inner_text"));

            // Taking it pays 200 (1000 → 1200) and marks the day, so coming back to the hangar
            // shows no popup.
            Game.Click("button_gift_get");
            Assert.False(Game.Shown("gift"));
            Assert.Equal(1200f, PlayerInfo.Get(Param.Money));
            Assert.Equal("1,200", Game.Text("main_money"));

            Game.Click("button_back");
            Game.Click("button_start");
            Assert.False(Game.Shown("gift"));
            Game.NoErrors();
        }

        // 10
        [Fact]
        public void RatePrompt_AfterMissions7And9_RateNowOpensStoreAndPays()
        {
            // Marks the scenes at missionScenes 7 and 9 as completed; the rate prompt follows
            // these.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Constants.missionScenes[7], 1);
                PlayerInfo.Set(Constants.missionScenes[9], 1);
            });
            Game.Click("button_start");
            // The gift is taken first so its popup is closed; the rate prompt shows on returning
            // to the hangar.
            Game.Click("button_gift_get");
            Game.Click("button_next");
            Game.Click("button_next");
            Game.Click("button_back");
            Game.Click("button_back");
            Assert.True(Game.Shown("rate"));
            // Rate now opens the store details page and pays 200 (1200 → 1400).
            Game.Click("button_rate_now");
            Assert.False(Game.Shown("rate"));
            Assert.Contains(EngineHost.Log, l => l.StartsWith("OpenURL: market://details?id="));
            Assert.Equal(1400f, PlayerInfo.Get(Param.Money));
            Assert.Equal("1,400", Game.Text("main_money"));

            // Mission 9 done too: once more, then never again.
            Game.Click("button_next");
            Game.Click("button_back");
            Assert.True(Game.Shown("rate"));
            // Closing instead pays nothing; after the second showing ratenow is 2 and the prompt
            // stays away.
            Game.Click("button_rate_close");
            Assert.Equal(1400f, PlayerInfo.Get(Param.Money));
            Game.Click("button_next");
            Game.Click("button_back");
            Assert.False(Game.Shown("rate"));
            Assert.Equal(2, PlayerPrefs.GetInt("ratenow"));
            Game.NoErrors();
        }

        // 11
        [Fact]
        public void Ads_EveryThirdScreenAdMob_SixthDordevel()
        {
            // Screen changes are counted from Start: Start is 1, Next is 2, and the second Next is
            // 3, which shows the AdMob interstitial.
            Game.Start();
            Game.Click("button_start");
            Game.Click("button_next");
            Assert.Equal(0, Game.Count(AdMob));
            Game.Click("button_next");
            Assert.Equal(1, Game.Count(AdMob));
            // Back, Back and opening the shop are changes 4, 5 and 6; the sixth shows the
            // DordevelAd line instead, and the AdMob count stays at 1.
            Game.Click("button_back");
            Game.Click("button_back");
            Game.Click("button_shop_money");
            Assert.Equal(1, Game.Count(DordevelAd));
            Assert.Equal(1, Game.Count(AdMob));
            Game.NoErrors();
        }

        // 12
        [Fact]
        public void UiTutorial_StepsAcrossStages_BackStartsOver()
        {
            // firstRun makes a new save with 1000 money and 50 fuel, and the hangar shows the UI
            // tutorial in place of the daily gift.
            Game.Start(firstRun: true);
            Assert.Equal(1000f, PlayerInfo.Get(Param.Money));
            Assert.Equal(50f, PlayerInfo.Get(Param.CurrentFuel));
            Game.Click("button_start");
            EngineHost.Wait(4);
            Assert.True(Game.Shown("tutor"));
            Assert.StartsWith("Welcome, pilot!", Game.Text("general_text"));
            Assert.False(Game.Shown("gift"));

            Game.Click("button_next");
            EngineHost.Wait(4);
            Assert.StartsWith("Here are the weapons", Game.Text("general_text"));
            // During the tutorial the rocket is granted without taking any money.
            Game.Click("weapon_num3/weapon_cell_buy");
            Assert.Equal(10, PlayerInfo.GetWeaponAmmo(Constants.Weapons.RocketSimple));
            Assert.Equal(1000f, PlayerInfo.Get(Param.Money));
            EngineHost.Wait(4);
            Assert.StartsWith("Well done!", Game.Text("general_text"));

            // Back during the tutorial starts it over: the rocket ammo is taken back and the saved
            // tutor step returns to 0.
            Game.Click("button_back");
            EngineHost.Wait(4);
            Assert.True(Game.Shown("hangar"));
            Assert.StartsWith("Welcome, pilot!", Game.Text("general_text"));
            Assert.Equal(0, PlayerInfo.GetWeaponAmmo(Constants.Weapons.RocketSimple));
            Assert.Equal(0, PlayerPrefs.GetInt("tutor"));

            Game.Click("button_next");
            Game.Click("weapon_num3/weapon_cell_buy");
            Assert.Equal(10, PlayerInfo.GetWeaponAmmo(Constants.Weapons.RocketSimple));
            Assert.Equal(1000f, PlayerInfo.Get(Param.Money));
            Game.Click("button_next");
            EngineHost.Wait(2);
            Assert.Equal("Let's fly!", Game.Text("general_text"));
            Game.NoErrors();

            // The final START saves tutor step 6 and loads Tutorial01.
            Game.Click("button_next");
            Assert.Equal(6, PlayerPrefs.GetInt("tutor"));
            EngineHost.Step(5);
            Assert.Equal("Tutorial01", EngineHost.ActiveSceneName);
        }

        // 13
        [Fact]
        public void Settings_OpensAndCloses_InverseSaved()
        {
            // Settings opens the pause window without its hangar and restart buttons.
            Game.Start();
            Game.Click("button_start");
            Game.Click("button_settings");
            Assert.Equal("Settings", Game.Text("pause_head"));
            Assert.Equal("Inverse stick: off", Game.Text("pause_inverse_text"));
            Assert.False(Game.Shown("pause_hangar"));
            Assert.False(Game.Shown("pause_restart"));

            // The toggle is saved as inverse = 1, and both the label on reopening and IsInverse
            // read it back.
            Game.Click("pause_inverse");
            Assert.Equal("Inverse stick: on", Game.Text("pause_inverse_text"));
            Assert.Equal(1, PlayerPrefs.GetInt("inverse"));
            Game.Click("pause_close");
            Assert.False(Game.Shown("PauseWindow"));

            Game.Click("button_settings");
            Assert.Equal("Inverse stick: on", Game.Text("pause_inverse_text"));
            Assert.True(WindowPauseController.IsInverse());
            Game.NoErrors();
        }

        [Fact]
        public void WindowsManager_ReturnFromFightOpensHangar_ExactlyEnoughFuelStarts()
        {
            // defaultWindow Main makes the menu open straight on the hangar; fuel equal to
            // fuelToStart is just enough to start.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.CurrentFuel, Constants.fuelToStart);
                Constants.defaultWindow = Constants.Window.Main;
            });
            Assert.True(Game.Shown("hangar"));
            Assert.False(Game.Shown("start"));
            Game.Click("button_next");
            Game.Click("button_next");
            Assert.Equal(Constants.Stage.Mission, WindowsManager.currentStage);
            Game.Click("button_next");
            Assert.False(Game.Shown("FuelPopup"));
            // Starting switches currentWindow to Game before the scene loads and spends all the
            // fuel, leaving 0.
            Assert.Equal(Constants.Window.Game, WindowsManager.currentWindow);
            EngineHost.Step(5);
            Assert.Equal("Mission01", EngineHost.ActiveSceneName);
            Assert.Equal(0f, PlayerInfo.Get(Param.CurrentFuel));
        }

        [Fact]
        public void ShowAd_SixthFallsBackToAdMobWhenDordevelNotReady_NothingWithAdsOff()
        {
            Game.Start();
            // Each ShowAd call counts one: every third shows AdMob, and every sixth shows the
            // DordevelAd line when that ad has loaded.
            for (int i = 0; i < 12; i++)
                GameController.instance.ShowAd();
            // The 6th took the Dordevel ad; the 12th comes before the next has loaded (3 s).
            Assert.Equal(1, Game.Count(DordevelAd));
            Assert.Equal(3, Game.Count(AdMob));
            // After 3.5 s the next DordevelAd ad is ready: calls 13 to 18 add AdMob at 15 and
            // DordevelAd at 18, for totals of 2 and 4.
            EngineHost.Wait(3.5f);
            for (int i = 0; i < 6; i++)
                GameController.instance.ShowAd();
            Assert.Equal(2, Game.Count(DordevelAd));
            Assert.Equal(4, Game.Count(AdMob));

            // Ads bought off: nothing counts or shows, and the premium tab drops the no-ads pack.
            Game.Start(seed: () => PlayerPrefs.SetInt("ads_disabled", 1));
            for (int i = 0; i < 12; i++)
                GameController.instance.ShowAd();
            Assert.Equal(0, Game.Count(DordevelAd));
            Assert.Equal(0, Game.Count(AdMob));
            Game.Click("button_start");
            Game.Click("button_shop_premium");
            Assert.DoesNotContain("shop_cell6", Game.Children("shop_popup_scroll_inner"));
        }

        [Fact]
        public void MissionList_SavedCompletionsUnlockTheChain_LastOpened()
        {
            // Seeds Mission02 and Mission04; SetDefaults then rebuilds the states from the saved
            // flags.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set("Mission02", 1);
                PlayerInfo.Set("Mission04", 1);
            });
            MissionList.SetDefaults();
            // Indices 7 and 9 hold the seeded flags, 6, 8 and 11 are open, and 10 stays locked;
            // LastOpened gives 6, and with true gives 0.
            Assert.Equal(State.Open, MissionList.GetState(6));
            Assert.Equal(State.Completed, MissionList.GetState(7));
            Assert.Equal(State.Open, MissionList.GetState(8));
            Assert.Equal(State.Completed, MissionList.GetState(9));
            Assert.Equal(State.Locked, MissionList.GetState(10));
            Assert.Equal(State.Open, MissionList.GetState(11));
            Assert.Equal(6, MissionList.LastOpened());
            Assert.Equal(0, MissionList.LastOpened(true));

            // A fight won by scene name; then the next launch reads the saved flags.
            MissionList.SetComplete("Mission03");
            // An unknown scene name changes no flag and does not throw.
            MissionList.SetComplete("NoSuchScene");
            Assert.Equal(1f, PlayerInfo.Get("Mission03"));
            // SetDefaults rereads the flags, and with Mission03 saved, index 10 opens.
            MissionList.SetDefaults();
            Assert.Equal(State.Open, MissionList.GetState(10));

            // Completing every mission from index 6 on still leaves LastOpened at 6.
            for (int i = 6; i < MissionList.GetCount(); i++)
                MissionList.SetComplete(i);
            Assert.Equal(6, MissionList.LastOpened());
        }

        [Fact]
        public void FuelClock_CappedAtTank_TankFollowsUpgrade_OverfullKept_LeftoverKept()
        {
            // 48 fuel and 1000 s, which is three units: that would overfill the tank, so fuel
            // stops at 50 and the countdown text is empty.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.CurrentFuel, 48);
                PlayerPrefs.SetString("fuel_date", DateAgo(1000));
            });
            Game.Click("button_start");
            Assert.Equal(50f, PlayerInfo.Get(Param.CurrentFuel));
            Assert.Equal("50/50", Game.Text("main_fuel"));
            Assert.Equal("", Game.Text("main_fuel_time"));

            // Fuel upgrade level 2 enlarges the tank; 9000 s are 30 intervals, more than enough to
            // fill it, so fuel ends at the level-2 tank of 70.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.Fuel, 2);
                PlayerPrefs.SetString("fuel_date", DateAgo(300 * 30));
            });
            Game.Click("button_start");
            Assert.Equal(70f, PlayerInfo.Get(Param.CurrentFuel));

            // Fuel above the tank, 80 of 50 here, is kept rather than cut, and is shown colored
            // through rich-text markup.
            Game.Start(seed: () => PlayerInfo.Set(Param.CurrentFuel, 80));
            Game.Click("button_start");
            Assert.Equal(80f, PlayerInfo.Get(Param.CurrentFuel));
            Assert.Equal("<color=#74a732>80</color>/50", Game.Find("main_fuel").GetComponent<UnityEngine.UI.Text>().text);

            // 700 s give two units and show 200 s to the third; 200 s later the third is due.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.CurrentFuel, 40);
                PlayerPrefs.SetString("fuel_date", DateAgo(700.5));
            });
            Game.Click("button_start");
            Assert.Equal(42f, PlayerInfo.Get(Param.CurrentFuel));
            // After the refill the saved date keeps the 100.5 s leftover; moving it 200 s further
            // back makes 300.5 s, one more unit on the next visit to the hangar.
            var saved = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("fuel_date")));
            PlayerPrefs.SetString("fuel_date", saved.AddSeconds(-200).ToBinary().ToString());
            Game.Click("button_back");
            Game.Click("button_start");
            Assert.Equal(43f, PlayerInfo.Get(Param.CurrentFuel));
        }

        [Fact]
        public void GiftList_NextDayNextGift_AfterLastTheFirst_MissedDayStartsOver()
        {
            // On a fresh save gift 0 is due; SetGift pays it (1000 → 1200), and GetGift returns −1
            // for the rest of the day.
            Game.Start();
            Assert.Equal(0, GiftList.GetGift());
            GiftList.items[0].SetGift();
            Assert.Equal(1200f, PlayerInfo.Get(Param.Money));
            Assert.Equal(-1, GiftList.GetGift());

            // A last gift date of yesterday makes the next item due: item 1 pays 400 (1200 →
            // 1600).
            PlayerPrefs.SetString("gift_date", Day(-1));
            Assert.Equal(1, GiftList.GetGift());
            GiftList.items[1].SetGift();
            Assert.Equal(1600f, PlayerInfo.Get(Param.Money));
            Assert.Equal(-1, GiftList.GetGift());

            // A date two days back breaks the run and starts again at 0; yesterday with gift_day
            // on the last item wraps around to 0.
            PlayerPrefs.SetString("gift_date", Day(-2));
            Assert.Equal(0, GiftList.GetGift());
            PlayerPrefs.SetString("gift_date", Day(-1));
            PlayerPrefs.SetInt("gift_day", GiftList.items.Length - 1);
            Assert.Equal(0, GiftList.GetGift());
        }

        [Fact]
        public void BuyerManager_TopLevelRefusesQuietly_ExactBalanceBuys_TankPaidInPremium()
        {
            // Speed at its top level of 5, with 500 money and 50 premium.
            Game.Start(seed: () =>
            {
                PlayerInfo.Set(Param.Money, 500);
                PlayerInfo.Set(Param.PremiumMoney, 50);
                PlayerInfo.Set(Param.Speed, 5);
            });
            var buyer = ShopWindow.instance.buyer;
            // At the top level the buy returns false, opens no popup and changes nothing.
            Assert.False(buyer.BuyPrefs(Param.Speed));
            Assert.False(Dordevel.Popup.IsVisible());
            Assert.Equal(5f, PlayerInfo.Get(Param.Speed));
            Assert.Equal(500f, PlayerInfo.Get(Param.Money));

            // 500 is exactly the price of Health level 1, so the buy goes through and leaves 0.
            Assert.True(buyer.BuyPrefs(Param.Health));
            Assert.Equal(0f, PlayerInfo.Get(Param.Money));
            Assert.Equal(1f, PlayerInfo.Get(Param.Health));

            // Fuel tank levels are paid in premium: the 50 buys level 1, which raises the tank
            // value to 60.
            Assert.True(buyer.BuyPrefs(Param.Fuel));
            Assert.Equal(0f, PlayerInfo.Get(Param.PremiumMoney));
            Assert.Equal(60f, HangarPrefs.GetValue(Param.Fuel));

            // A saved level beyond the top (an older table) still counts as the top.
            PlayerInfo.Set(Param.Speed, 7);
            // Level 7 is refused just like 5, and GetValue gives 60 for it.
            Assert.False(buyer.BuyPrefs(Param.Speed));
            Assert.Equal(60f, HangarPrefs.GetValue(Param.Speed));
        }
    }
}
