/*
 * Collects mission rewards by category, each holding a money amount and a premium amount, and
 * turns them into the player's payout. Bonuses build up through AddBonus. Calculate adds the
 * end-of-mission ammo, drone health and civilian damage entries. AddBonuses sums every category
 * into result and resultPremium and clamps each total at zero. SetUserBonuses then credits those
 * totals, so it must come after AddBonuses.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;
using Dordevel;
using static Constants;

public class BonusesManager
{
    public enum MissionBonus
    {
        TARGETDESTROYED,
        WEAPONS,
        GOLDENWINGS,
        ENEMY,
        CIVILIANS
    }
    public class BonusValue
    {
        public long money;
        public long premium;

        public BonusValue(long money, long premium=0)
        {
            this.money = money;
            this.premium = premium;
        }
    }

    /// <summary>
    /// The constructor seeds all five categories at zero, so AddBonus can usually add to an
    /// existing entry.
    /// </summary>
    Dictionary<MissionBonus, BonusValue> bonuses = new Dictionary<MissionBonus, BonusValue>();

    public BonusesManager()
    {
        bonuses.Add(MissionBonus.TARGETDESTROYED, new BonusValue(0));
        bonuses.Add(MissionBonus.WEAPONS, new BonusValue(0));
        bonuses.Add(MissionBonus.GOLDENWINGS, new BonusValue(0));
        bonuses.Add(MissionBonus.ENEMY, new BonusValue(0));
        bonuses.Add(MissionBonus.CIVILIANS, new BonusValue(0));
    }

    public long result { get; private set; }
    public long resultPremium { get; private set; }

    /// <summary>
    /// Adds onto the stored amounts rather than replacing them, so repeated calls for one type
    /// accumulate.
    /// </summary>
    public void AddBonus(MissionBonus type, BonusValue val)
    {
        if (!bonuses.ContainsKey(type))
            bonuses.Add(type, new BonusValue(0));

        bonuses[type].money += val.money;
        bonuses[type].premium += val.premium;
    }

    /// <summary>
    /// Money-only overload; the entry's premium is left as it is.
    /// </summary>
    public void AddBonus(MissionBonus type, long val)
    {
        if (!bonuses.ContainsKey(type))
            bonuses.Add(type, new BonusValue(0));

        bonuses[type].money += val;
    }

    public void Calculate()
    {
        //calculate ammo bonus
        if (!WorldManager.isTutorial)
        {
            // This block runs only outside the tutorial, so the tutorial gives no ammo refund.
            long res = 0;
            int[] ammo = WorldManager.instance.fightUI.GetAmmo();
            for (int i = 0; i < ammo.Length; i++)
            {
                int maxCount = WeaponList.GetCountInPack((Weapons)i);
                int price = WeaponList.GetPrice((Weapons)i);
                // Each leftover ammo slot, indexed by weapon order, is refunded in proportion to a
                // full pack. For example, 5 left of a 10-count pack priced 200 gives 5 / 10 * 200
                // = 100. Slots with a zero pack size or price are skipped, which also avoids
                // dividing by zero.
                if (maxCount > 0 && price > 0 && ammo[i] > 0)
                    res += (long)((float)ammo[i] / maxCount * price);
            }

            AddBonus(MissionBonus.WEAPONS, new BonusValue(res));
        }

        //calculate health bonus
        if (WorldManager.instance.GetDrone() != null)
        {
            // The premium is the level's health bonus scaled by the drone's health relative to its
            // maximum, then cast to long.
            long healthPremium = (long)(WorldManager.instance.GetDrone().GetParam(DroneParam.Health) / WorldManager.instance.GetDrone().GetParam(DroneParam.MaxHealth) * WorldManager.instance.healthBonus);
            AddBonus(MissionBonus.GOLDENWINGS, new BonusValue(0, healthPremium));
        }

        //calculate civilians bonus
        long civBonus = 0;
        foreach (BuildingController bc in WorldManager.instance.GetBuildings())
        {
            // Only active, non-enemy objects that have lost health count. Each subtracts its price
            // times the lost fraction, so a building priced 1000 at 0.75 health costs 250, and
            // this penalty is never positive.
            if (bc != null && bc.gameObject.activeSelf && !bc.isEnemy && bc.GetHealthProc() < 1f)
                civBonus -= (long)((1 - bc.GetHealthProc()) * bc.GetPrice());
        }
        foreach (VechicleController vc in WorldManager.instance.GetVechicles())
        {
            if (vc != null && vc.gameObject.activeSelf && !vc.isEnemy && vc.GetHealthProc() < 1f)
                civBonus -= (long)((1 - vc.GetHealthProc()) * vc.GetPrice());
        }

        AddBonus(MissionBonus.CIVILIANS, new BonusValue(civBonus));
    }

    public BonusValue GetBonus(MissionBonus type)
    {
        if (bonuses.ContainsKey(type))
            return bonuses[type];
        // An unknown type gets a fresh zero value that is not stored, so changing it does not
        // affect the totals.
        return new BonusValue(0, 0);
    }

    public MissionBonus[] GetActiveBonuses()
    {
        List<MissionBonus> active = new List<MissionBonus>();

        foreach (var b in bonuses)
        {
            // A category is active when either amount is nonzero, so a civilian penalty is listed
            // too.
            if (b.Value.money != 0 || b.Value.premium != 0)
                active.Add(b.Key);
        }

        return active.ToArray();
    }

    public void AddBonuses()
    {
        // Totals are reset before summing, so calling this again recomputes them instead of
        // doubling them.
        result = 0;
        resultPremium = 0;

        foreach (var b in bonuses)
        {
            if (b.Value.money != 0)
                result += b.Value.money;
            if (b.Value.premium != 0)
                resultPremium += b.Value.premium;
        }

        // The clamp applies only to the sum, so a civilian penalty can cancel other money but
        // never makes the payout negative.
        if (result < 0)
            result = 0;
        if (resultPremium < 0)
            resultPremium = 0;
    }

    /// <summary>
    /// Each call credits the current totals again, so call it once after AddBonuses.
    /// </summary>
    public void SetUserBonuses()
    {
        PlayerInfo.Add(PlayerInfo.Param.Money, result);
        PlayerInfo.Add(PlayerInfo.Param.PremiumMoney, resultPremium);
    }
	
}
