/*
 * Looks up display text by key in one fixed table of English strings, built the first time the
 * class is used. The method s is the only way in and does one dictionary lookup per call. Keys are
 * compared exactly, case included, so "TARGETDESTROYED" and "targetdestroyed" are different keys.
 */
using System.Collections.Generic;

/// <summary>
/// Texts by key, in English. An unknown key comes back as itself. Keys built in code:
/// "mission_name"/"mission_descr" + MissionList id, "hangar_pref_text" + cell number,
/// "mission_" + Mission, the BonusesManager.MissionBonus names, "weapon_name_"/"weapon_descr_" +
/// Constants.Weapons. "refill_info" takes the round count as {0}.
/// </summary>
public static class Localizator
{
    /// <summary>
    /// The collection initializer calls Add for each pair. A key written twice throws while the
    /// class initializes, and every later use of Localizator then fails with a
    /// TypeInitializationException. Several keys may share one text, as "shop" and "head_shop" do,
    /// or "tutorial_flight_control" and "tutorial_fight_1". Texts holding {0} are format strings: s
    /// returns them unformatted and the caller fills them in.
    /// </summary>
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>
    {
        // Start window and main window
        { "button_start", "start" },
        { "button_more", "More games" },
        { "button_next", "next" },
        { "button_ok", "OK" },
        { "button_settings", "Settings" },
        { "genegal_name", "Combat Drone" },
        { "head_hangar", "Hangar" },
        { "head_weapon", "Weapons" },
        { "head_mission", "Mission" },
        { "mission_state", "State" },
        { "mission_task", "Task" },
        { "hangar_general", "Upgrade your drone: faster, tougher, quicker to fire, with a bigger fuel tank." },
        { "mission_general", "Pick a mission on the map." },
        { "mission_fight", "Ready to fight" },
        { "mission_completed", "Completed" },
        { "mission_lock", "Locked: complete the earlier missions first" },
        { "fuel_free", "Next free fuel in" },
        { "no", "No" },
        { "close", "Close" },
        { "yes", "Yes" },

        // Hangar
        { "hangar_speed", "Speed" },
        { "hangar_health", "Armor" },
        { "hangar_reload", "Machine gun" },
        { "hangar_fuel", "Fuel tank" },
        { "hangar_pref_text1", "Speed: the drone flies faster and reaches its targets sooner." },
        { "hangar_pref_text2", "Armor: the drone takes more hits before it falls." },
        { "hangar_pref_text3", "Machine gun: less time between shots." },
        { "hangar_pref_text4", "Fuel tank: more fuel fits in, and it refills over time up to the tank size." },
        { "hangar_max", "MAX" },
        { "hangar_upgrade", "Upgrade" },

        // Weapons
        { "weapon_name_RocketSimple", "Rocket" },
        { "weapon_descr_RocketSimple", "Flies straight ahead and hits hard." },
        { "weapon_name_RocketAuto", "Homing rocket" },
        { "weapon_descr_RocketAuto", "Locks on a vehicle in two seconds and follows it." },
        { "weapon_name_Shotgun", "Shotgun" },
        { "weapon_descr_Shotgun", "A spread of pellets for close targets." },
        { "weapon_name_Explosive", "Explosive rounds" },
        { "weapon_descr_Explosive", "Machine-gun rounds that explode on impact." },
        { "weapon_name_Bomb", "Bomb" },
        { "weapon_descr_Bomb", "Drops down; aim with the bottom camera." },
        { "weapon_name_Electromagnet", "EMP" },
        { "weapon_descr_Electromagnet", "Stuns vehicles and buildings around the blast." },
        { "weapon_name_AirSupport", "Air support" },
        { "weapon_descr_AirSupport", "Mark a spot and an air strike hits it." },
        { "weapon_buyed", "Bought" },
        { "buy", "Buy" },
        { "buy_for", "Buy for" },

        // Missions: id 1 is shared by the six training flights
        { "mission_name1", "Training" },
        { "mission_descr1", "Learn to fly and fight with the drone." },
        { "mission_name2", "Convoy" },
        { "mission_descr2", "Destroy the enemy convoy. Spare the civilians." },
        { "mission_name3", "Outpost" },
        { "mission_descr3", "Destroy the enemy outpost and its guard towers." },
        { "mission_name4", "Border" },
        { "mission_descr4", "Stop the enemy vehicles before they reach the border." },
        { "mission_name5", "Escort" },
        { "mission_descr5", "Destroy the attackers and keep the friendly vehicles alive." },
        { "mission_name6", "Base" },
        { "mission_descr6", "Destroy every enemy building of the base." },
        { "mission_name7", "Last stand" },
        { "mission_descr7", "Destroy all enemies before they reach the area." },
        { "mission_Destroy", "Destroy all targets" },
        { "mission_DestroyBeforeArea", "Destroy the targets before they reach the area" },

        // Shop, fuel and money
        { "head_shop", "Shop" },
        { "shop", "Shop" },
        { "shop_money", "Money" },
        { "shop_premium", "Wings" },
        { "shop_fuel", "Fuel" },
        { "video_show", "Watch" },
        { "video_getfree", "Free for a video" },
        { "no_ads", "No ads" },
        { "end_money_head", "Not enough money" },
        { "end_money_text", "You need more to buy this. Visit the shop?" },
        { "go_shop", "To the shop" },
        { "fuel_end_head", "Out of fuel" },
        { "fuel_end_text", "A mission needs 5 fuel. Wait for it to refill or get more in the shop." },
        { "fuel_shop", "Get fuel" },

        // Gifts and rating
        { "gifts_head", "Daily gift" },
        { "gifts_day", "Day" },
        { "gifts_get", "Take" },
        { "rate_head", "Enjoying the game?" },
        { "rate_text", "Rate it in the store and get 200 money." },
        { "rate_now", "Rate now" },
        { "rate_later", "Later" },

        // Menu tutorial
        { "tutor_ui_1", "Welcome, pilot! This is your drone. Press Next." },
        { "tutor_ui_2", "Here are the weapons. Take the rocket: this one is on us." },
        { "tutor_ui_3", "Well done! Press Next to choose a mission." },
        { "tutor_ui_4", "Choose a mission on the map." },
        { "tutor_ui_5", "Let's fly!" },

        // Settings and pause
        { "settings", "Settings" },
        { "pause", "Pause" },
        { "inverse", "Inverse stick" },
        { "on", "on" },
        { "off", "off" },
        { "restart", "Restart" },

        // Fight
        { "km", "km" },
        { "km_h", "km/h" },
        { "autopilot", "Autopilot" },
        { "leave_area", "Return to the combat area!" },
        { "refill_info", "Refill {0} rounds?" },
        { "refill_no_premium", "Not enough wings to refill. Get more in the shop?" },
        { "mission_failed", "Mission failed" },
        { "lost_weapon", "The weapons you took are lost." },
        { "restore_restart", "Restart" },
        { "return_hangar", "To the hangar" },
        { "mission_complete", "Mission complete" },
        { "go_next", "Next" },
        { "continue_training", "Continue training" },
        { "skip_tutorial", "Skip" },
        { "TARGETDESTROYED", "Targets destroyed" },
        { "WEAPONS", "Unspent ammo" },
        { "GOLDENWINGS", "Golden wings" },
        { "ENEMY", "Enemies destroyed" },
        { "CIVILIANS", "Civilian damage" },

        // Fight tutorials
        { "tutorial_flight_control", "Steer the drone with the stick." },
        { "tutorial_settings", "Open the settings." },
        { "tutorial_setinverse", "Here you can invert the stick. Close the window to go on." },
        { "tutorial_flightall", "Fly through all checkpoints" },
        { "tutorial_canshot", "Hold to fire the machine gun." },
        { "tutorial_killtank", "Destroy the tank!" },
        { "tutorial_canswitch", "Switch weapons here." },
        { "tutorial_addshot", "Fire the special weapon here." },
        { "tutorial_killall", "Destroy all targets!" },
        { "tutorial_camera1", "Switch the camera." },
        { "tutorial_camera2", "The bottom camera aims bombs. Switch again to go back." },
        { "tutorial_bombshot", "Drop a bomb here." },
        { "tutorial_killhouse", "Destroy the house!" },
        { "tutorial_chooseair", "Choose air support." },
        { "tutorial_setmarker", "Drop a marker: the air strike hits it." },
        { "tutorial_repeatskills", "Use everything you have learned." },
        { "tutorial_killalltoend", "Destroy all enemies to finish the training." },
        { "tutorial_fight_1", "Steer the drone with the stick." },
        { "tutorial_fight_2", "Hold to fire at the tank." },
        { "tutorial_fight_3", "Switch to the rockets." },
        { "tutorial_fight_4", "Fire a rocket at the helicopter." }
    };

    /// <summary>
    /// For example, s("button_ok") gives "OK", while s("no_such_key") gives "no_such_key", so a
    /// missing entry shows its key on screen instead of failing.
    /// </summary>
    public static string s(string key)
    {
        string text;
        // The null check comes first because Dictionary.TryGetValue throws ArgumentNullException
        // for a null key. A null key therefore gives back null.
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
