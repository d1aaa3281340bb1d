using UnityEngine;

/// <summary>
/// Special weapons in shop order, one per Constants.Weapons but None. A purchase stores
/// GetMenuCount rounds as the weapon's saved ammo; a weapon counts as bought while it has some.
/// </summary>
public class WeaponList
{
    public class Weapon
    {
        /// <summary>
        /// price buys menuCount rounds in the menu, in PremiumMoney when premium; in flight
        /// flightCount rounds cost flightPrice PremiumMoney.
        /// </summary>
        public Weapon(Constants.Weapons weapon, int price, bool premium, int menuCount, int flightPrice, int flightCount)
        {
            this.weapon = weapon;
            this.name = Localizator.s("weapon_name_" + weapon);
            this.descr = Localizator.s("weapon_descr_" + weapon);
            this.sprite = Resources.Load<Sprite>("UI/Weapons/" + weapon);
            this.price = price;
            this.premium = premium;
            this.menuCount = menuCount;
            this.flightPrice = flightPrice;
            this.flightCount = flightCount;
        }
        public Constants.Weapons weapon;
        public string name;
        public string descr;
        public Sprite sprite;
        public int price;
        public bool premium;
        public int menuCount;
        public int flightPrice;
        public int flightCount;
        public bool buyed = false;
    }

    /// <summary>
    /// The menu tutorial highlights the cell at index 3 and pays RocketSimple's price for it, so
    /// RocketSimple stays at index 3 and sells for money.
    /// </summary>
    public static Weapon[] items = new Weapon[] {
        new Weapon(Constants.Weapons.Explosive, 300, false, 100, 10, 50),
        new Weapon(Constants.Weapons.Shotgun, 400, false, 50, 10, 25),
        new Weapon(Constants.Weapons.Bomb, 500, false, 10, 15, 5),
        new Weapon(Constants.Weapons.RocketSimple, 600, false, 10, 15, 5),
        new Weapon(Constants.Weapons.RocketAuto, 1000, false, 10, 20, 5),
        new Weapon(Constants.Weapons.Electromagnet, 30, true, 3, 25, 2),
        new Weapon(Constants.Weapons.AirSupport, 50, true, 3, 30, 2)
    };

    static Sprite moneySprite = Resources.Load<Sprite>("UI/Icons/ic_money");
    static Sprite premiumSprite = Resources.Load<Sprite>("UI/Icons/ic_premium");

    /// <summary>
    /// Null for None.
    /// </summary>
    static Weapon Find(Constants.Weapons weapon)
    {
        foreach (Weapon w in items)
        {
            if (w.weapon == weapon)
                return w;
        }
        return null;
    }

    public static int GetCount()
    {
        return items.Length;
    }

    public static string GetName(int i)
    {
        return items[i].name;
    }

    public static string GetDescr(int i)
    {
        return items[i].descr;
    }

    public static Sprite GetSprite(int i)
    {
        return items[i].sprite;
    }

    public static Constants.Weapons GeCurrentWeapon(int i)
    {
        return items[i].weapon;
    }

    public static int GetPrice(int i)
    {
        return items[i].price;
    }

    /// <summary>
    /// 0 for None.
    /// </summary>
    public static int GetPrice(Constants.Weapons weapon)
    {
        Weapon w = Find(weapon);
        return w != null ? w.price : 0;
    }

    public static bool isPremuim(int i)
    {
        return items[i].premium;
    }

    public static int GetMenuCount(int i)
    {
        return items[i].menuCount;
    }

    /// <summary>
    /// Rounds the price buys; unspent rounds are paid back in that proportion. 0 for None.
    /// </summary>
    public static int GetCountInPack(Constants.Weapons weapon)
    {
        Weapon w = Find(weapon);
        return w != null ? w.menuCount : 0;
    }

    public static int GetFlightPrice(Constants.Weapons weapon)
    {
        Weapon w = Find(weapon);
        return w != null ? w.flightPrice : 0;
    }

    public static int GetFlightCount(Constants.Weapons weapon)
    {
        Weapon w = Find(weapon);
        return w != null ? w.flightCount : 0;
    }

    public static string GetCountText(int i)
    {
        return "x" + items[i].menuCount;
    }

    public static string GetPriceText(int i)
    {
        return SFun.PriceFormat(items[i].price);
    }

    public static string GetBuyText(int i)
    {
        return Localizator.s("buy");
    }

    public static string GetBuyedText(int i)
    {
        return Localizator.s("weapon_buyed");
    }

    public static Sprite GetMoneySprite(int i)
    {
        return items[i].premium ? premiumSprite : moneySprite;
    }

    /// <summary>
    /// The in-flight refill is always paid in PremiumMoney.
    /// </summary>
    public static Sprite GetMoneySpriteFlight(Constants.Weapons weapon)
    {
        return premiumSprite;
    }

    /// <summary>
    /// Reads the bought state back from the saved ammo.
    /// </summary>
    public static void SetDefaults()
    {
        foreach (Weapon w in items)
        {
            w.buyed = PlayerInfo.GetWeaponAmmo(w.weapon) > 0;
        }
    }

    public static bool isBuyed(int i)
    {
        return items[i].buyed;
    }

    public static void Buy(int i)
    {
        items[i].buyed = true;
    }
}
