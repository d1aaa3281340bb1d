using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Daily gifts, one a day in a row. Taking a gift records the day; the next day offers the next
/// gift, after the last one the first again, and a missed day starts over at the first.
/// </summary>
public class GiftList
{
    public class Gift
    {
        public Gift(int id, PlayerInfo.Param param, int count)
        {
            this.id = id;
            this.param = param;
            this.count = count;
        }
        public int id;
        public PlayerInfo.Param param;
        public int count;

        /// <summary>
        /// Pays the gift and records today as taken.
        /// </summary>
        public void SetGift()
        {
            PlayerInfo.Add(param, count);
            PlayerPrefs.SetString("gift_date", Today().ToString(DateFormat, CultureInfo.InvariantCulture));
            PlayerPrefs.SetInt("gift_day", id);
            PlayerPrefs.Save();

            Analytics.LogEvent("gift_get", new System.Collections.Generic.Dictionary<string, object>() {
                {"day", id + 1}, {param.ToString(), count}
            });
        }
    }

    const string DateFormat = "yyyy-MM-dd";

    public static Gift[] items = new Gift[] {
        new Gift(0, PlayerInfo.Param.Money, 200),
        new Gift(1, PlayerInfo.Param.Money, 400),
        new Gift(2, PlayerInfo.Param.CurrentFuel, 10),
        new Gift(3, PlayerInfo.Param.Money, 800),
        new Gift(4, PlayerInfo.Param.PremiumMoney, 10),
        new Gift(5, PlayerInfo.Param.Money, 1500),
        new Gift(6, PlayerInfo.Param.PremiumMoney, 30)
    };

    static DateTime Today()
    {
        return DateTime.Now.Date;
    }

    /// <summary>
    /// Index of today's gift, or -1 when today's gift is already taken. "gift_date" holds the day
    /// of the last gift taken (yyyy-MM-dd) and "gift_day" its index.
    /// </summary>
    public static int GetGift()
    {
        DateTime last;
        if (!DateTime.TryParseExact(PlayerPrefs.GetString("gift_date"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out last))
        {
            return 0;
        }
        int days = (int)(Today() - last).TotalDays;
        if (days == 0)
        {
            return -1;
        }
        if (days == 1)
        {
            return (PlayerPrefs.GetInt("gift_day") + 1) % items.Length;
        }
        return 0;
    }

    public static int GetAdd(int i)
    {
        return items[i].count;
    }
}
