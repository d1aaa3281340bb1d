using UnityEngine;

/// <summary>
/// Drone upgrades in the hangar's cell order. The level of an upgrade is PlayerInfo.Get(param),
/// from 0 up to GetMaxProgress; each bought level adds 1.
/// </summary>
public class HangarPrefs
{
    public class Pref
    {
        /// <summary>
        /// values holds the stat for levels 0..max, prices the cost of levels 1..max, so values
        /// has one entry more than prices.
        /// </summary>
        public Pref(PlayerInfo.Param param, string name, bool premium, float[] values, int[] prices)
        {
            this.param = param;
            this.name = Localizator.s(name);
            this.premium = premium;
            this.values = values;
            this.prices = prices;
            this.moneySprite = Resources.Load<Sprite>(premium ? "UI/Icons/ic_premium" : "UI/Icons/ic_money");
        }
        public PlayerInfo.Param param;
        public string name;
        public bool premium;
        public float[] values;
        public int[] prices;
        public Sprite moneySprite;
    }

    /// <summary>
    /// Speed in units per second, health in hit points, reload in seconds between machine-gun
    /// shots, fuel as the tank size (level 0 holds the 50 a first start seeds).
    /// </summary>
    public static Pref[] items = new Pref[] {
        new Pref(PlayerInfo.Param.Speed, "hangar_speed", false,
            new float[] { 40, 44, 48, 52, 56, 60 }, new int[] { 500, 1000, 2000, 4000, 8000 }),
        new Pref(PlayerInfo.Param.Health, "hangar_health", false,
            new float[] { 100, 125, 150, 175, 200, 250 }, new int[] { 500, 1000, 2000, 4000, 8000 }),
        new Pref(PlayerInfo.Param.Reload, "hangar_reload", false,
            new float[] { 0.2f, 0.18f, 0.16f, 0.14f, 0.12f, 0.1f }, new int[] { 400, 800, 1600, 3200, 6400 }),
        new Pref(PlayerInfo.Param.Fuel, "hangar_fuel", true,
            new float[] { 50, 60, 70, 80, 90, 100 }, new int[] { 50, 100, 150, 200, 250 })
    };

    static Pref Find(PlayerInfo.Param param)
    {
        foreach (Pref p in items)
        {
            if (p.param == param)
                return p;
        }
        return null;
    }

    public static string GetName(int i)
    {
        return items[i].name;
    }

    public static int GetMaxProgress(PlayerInfo.Param param)
    {
        return Find(param).prices.Length;
    }

    /// <summary>
    /// The saved level, kept within 0..GetMaxProgress.
    /// </summary>
    public static int GetProgress(PlayerInfo.Param param)
    {
        return Mathf.Clamp((int)PlayerInfo.Get(param), 0, GetMaxProgress(param));
    }

    public static float GetValue(PlayerInfo.Param param)
    {
        return Find(param).values[GetProgress(param)];
    }

    /// <summary>
    /// Price of the next level; 0 at the top level.
    /// </summary>
    public static int GetPrice(PlayerInfo.Param param)
    {
        int level = GetProgress(param);
        Pref p = Find(param);
        return level < p.prices.Length ? p.prices[level] : 0;
    }

    public static bool isPremium(PlayerInfo.Param param)
    {
        return Find(param).premium;
    }

    public static string GetPriceText(PlayerInfo.Param param)
    {
        return GetProgress(param) < GetMaxProgress(param) ? SFun.PriceFormat(GetPrice(param)) : "";
    }

    public static string GetMaxProgressText(PlayerInfo.Param param)
    {
        return Localizator.s("hangar_max");
    }

    public static Sprite GetMoneySprite(PlayerInfo.Param param)
    {
        return Find(param).moneySprite;
    }

    public static string GetBuyText(PlayerInfo.Param param)
    {
        return Localizator.s("hangar_upgrade");
    }
}
