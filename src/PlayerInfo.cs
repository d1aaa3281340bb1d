/*
 * Wraps PlayerPrefs as float values keyed by a plain string, by a Param member's name, or by
 * "ammo_" plus a weapon name. SetDefaults does one-time setup on first launch and a one-time
 * remapping of saved mission completions. Each step is guarded by a marker key read with a -1
 * default. GetDroneInfo fills one shared DroneInfo from HangarPrefs.
 */
using UnityEngine;
using System;

/**
 * \brief При запуске миссии всю информацию собираем из этой статичной модели. Все данные корректируются и записываются для пост-значений. сериализуются.
 */ 
public class PlayerInfo {

    static DroneInfo di;

    static System.Action callback = null;

    /**
     * \brief Параметры игрока
     */ 
    public enum Param 
    {
        /// <summary>
        /// Member names are the PlayerPrefs keys, so renaming a member loses its stored value.
        /// </summary>
        Speed,
        Health,
        Fuel,
        CurrentFuel,
        Reload,
        Money,
        PremiumMoney,
        DestroyedTotal,
        None
    }
    public static float Get(Param key, bool firstTime = false)
    {
        string k = key.ToString ();
        return Get (k, firstTime);
    }

    public static int GetWeaponAmmo(Constants.Weapons key, bool firstTime = false)
    {
        string k = "ammo_" + key.ToString();
        return (int)Get (k, firstTime);
    }
    public static void SetWeaponAmmo(Constants.Weapons key, int val) 
    {
        string k = "ammo_" + key.ToString();
        PlayerPrefs.SetFloat (k, val);
    }

    public static float Get(string k, bool firstTime = false)
    {
        // With firstTime a missing key reads as -1, so callers can tell an unset key from a stored
        // 0. Otherwise a missing key reads as 0.
        if (firstTime) {
            return PlayerPrefs.GetFloat (k, -1.0f);
        } else {
            return PlayerPrefs.GetFloat (k);
        }
    }

    public static void Set(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void Set(Param key, float value)
    {
        string k = key.ToString();
        PlayerPrefs.SetFloat(k, value);
    }

    public static void Add(Param key, float value)
    {
        string k = key.ToString();
        // Reads, adds and writes back, e.g. Add(Money, 250) on 1000 stores 1250.
        Set(key, Get(k) + value);
    }

    public static void Ded(Param key, float value)
    {
        string k = key.ToString ();
        // There is no lower bound, so the stored value can go negative.
        Set (key, Get (k) - value);
    }

    public static DroneInfo GetDroneInfo(bool isTutorial = false)
    {
        if (di == null) 
        {
            // One instance is reused, so every caller shares the same object and a later call
            // overwrites values an earlier caller still holds.
            di = new DroneInfo();
        }
        di.speed = HangarPrefs.GetValue(Param.Speed);
        di.health = HangarPrefs.GetValue(Param.Health);
        di.fuel = HangarPrefs.GetValue(Param.Fuel);
        di.reload = HangarPrefs.GetValue(Param.Reload);
        if (isTutorial) 
            di.reload = 0.14f;
        Debug.Log("Drone: speed=" + di.speed + ", health=" + di.health + ", fuel=" + di.fuel + ", reload=" + di.reload);
        return di;
    }

    /**
     * \brief Выставляет значения по умолчанию
     */ 
    public static void SetDefaults()
    {
        // Единоразово
        if (Get("firststart", true) < 0.0f) 
        {   // Первый запуск
            // Clearing everything also removes the migration marker, so the migration below runs
            // on a fresh install too, finding no saved completions.
            PlayerPrefs.DeleteAll();
            Set (PlayerInfo.Param.Money, 1000.0f);
            Set (PlayerInfo.Param.PremiumMoney, 0.0f);
            Set (PlayerInfo.Param.CurrentFuel, 50.0f);

            Set("firststart", 0.0f);
        }

        //Единоразово
        if (Get("migration", true) < 0.0f)
        {
            // Первая версия
            MissionList.SetDefaults();
            for(int i=MissionList.GetCount()-1;i>0;i--)
            {
                // Each completed mission i moves to index i+5, and index 0 is skipped. Going down
                // keeps a moved mission from being moved again.
                if(MissionList.GetState(i) == MissionList.MissionState.Completed)
                {
                    MissionList.DeleteComplete(i);
                    MissionList.SetComplete(i+5);
                }
            }
            Set ("migration", 0.0f);
        }
    }

    /**
     * \brief При начале мисси все счетчики патронов сначала обнуляем
     */
    public static void ResetAmmo()
    {
        // Casting each index to Weapons relies on the enum values running from 0 without gaps.
        for (int i = 0; i < Enum.GetNames(typeof(Constants.Weapons)).Length; i++)
        {
                SetWeaponAmmo ((Constants.Weapons)i, 0);
        }
    }
}
