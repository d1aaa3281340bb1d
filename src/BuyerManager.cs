/*
 * Spends in-game currency on hangar upgrades and weapons, and refreshes the main window's currency
 * and fuel labels. BuyPrefs and BuyWeapon choose Money or PremiumMoney by whether the item is
 * premium, and call CheckMoney to deduct the price. On success they grant the item; on a shortfall
 * they show a popup whose first button opens the matching shop tab. CheckMoney calls SetValues
 * after each deduction, so the labels follow the balance.
 */
using UnityEngine;
using Dordevel;
using Dordevel.Purchasing;

public class BuyerManager : MonoBehaviour
{

    public static int buyId = 0;

    /// <summary>
    /// Returns true only when one level was bought. It returns false when the parameter is already
    /// at its maximum or the player cannot pay; the popup shown in the second case does not change
    /// the return.
    /// </summary>
    public bool BuyPrefs(PlayerInfo.Param param)
    {
        Debug.Log("BuyPref");
        // Example: with progress 2 and a maximum of 3 the purchase proceeds; at 3 nothing is
        // charged, no popup appears and false is returned.
        if (PlayerInfo.Get(param) < HangarPrefs.GetMaxProgress(param))
        {
            // Premium items are charged in PremiumMoney and their popup leads to the premium shop
            // tab; other items use Money and the money tab.
            if (HangarPrefs.isPremium(param))
            {
                if (CheckMoney(PlayerInfo.Param.PremiumMoney, HangarPrefs.GetPrice(param)))
                {
                    PlayerInfo.Add(param, 1);
                    return true;
                }
                else
                {
                    Popup.Show(
                        PopupBuilder.Create()
                        .SetText(Localizator.s("end_money_text"))
                        .SetTitle(Localizator.s("end_money_head"))
                        .SetFirstButton(Localizator.s("go_shop"), () =>
                        {
                            ShopWindow.ShowPremium();
                        })
                        .SetSecondButton(Localizator.s("no"), () =>
                        {

                        })
                        .SetCloseButton(true, null)
                        );
                }
            }
            else
            {
                if (CheckMoney(PlayerInfo.Param.Money, HangarPrefs.GetPrice(param)))
                {
                    PlayerInfo.Add(param, 1);
                    return true;
                }
                else
                {
                    Popup.Show(
                        PopupBuilder.Create()
                        .SetText(Localizator.s("end_money_text"))
                        .SetTitle(Localizator.s("end_money_head"))
                        .SetFirstButton(Localizator.s("go_shop"), () =>
                        {
                            ShopWindow.ShowMoney();
                        })
                        .SetSecondButton(Localizator.s("no"), () =>
                        {

                        })
                        .SetCloseButton(true, null)
                        );
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Deducts the price only when the balance covers it, so a balance equal to the price succeeds
    /// (100 - 100 = 0 passes the check). On success the labels are refreshed before returning.
    /// </summary>
    bool CheckMoney(PlayerInfo.Param money, int price)
    {

        float allMoney = PlayerInfo.Get(money);
        if (allMoney - price >= 0)
        {
            PlayerInfo.Ded(money, price);
            SetValues();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Follows the same pattern as BuyPrefs but has no maximum check; a successful purchase passes
    /// the weapon's menu count to SetWeaponAmmo.
    /// </summary>
    public bool BuyWeapon(int weapon)
    {
        bool prem = WeaponList.isPremuim(weapon);
        int price = WeaponList.GetPrice(weapon);

        if (prem)
        {
            if (CheckMoney(PlayerInfo.Param.PremiumMoney, price))
            {

                PlayerInfo.SetWeaponAmmo(WeaponList.GeCurrentWeapon(weapon), WeaponList.GetMenuCount(weapon));
                return true;
            }
            else
            {

                Popup.Show(
                    PopupBuilder.Create()
                    .SetText(Localizator.s("end_money_text"))
                    .SetTitle(Localizator.s("end_money_head"))
                    .SetFirstButton(Localizator.s("go_shop"), () =>
                    {
                        ShopWindow.ShowPremium();
                    })
                    .SetSecondButton(Localizator.s("no"), () =>
                    {

                    })
                    .SetCloseButton(true, null)
                    );

            }
        }
        else
        {
            if (CheckMoney(PlayerInfo.Param.Money, price))
            {
                PlayerInfo.SetWeaponAmmo(WeaponList.GeCurrentWeapon(weapon), WeaponList.GetMenuCount(weapon));
                return true;
            }
            else
            {
                Popup.Show(
                    PopupBuilder.Create()
                    .SetText(Localizator.s("end_money_text"))
                    .SetTitle(Localizator.s("end_money_head"))
                    .SetFirstButton(Localizator.s("go_shop"), () =>
                    {
                        ShopWindow.ShowMoney();
                    })
                    .SetSecondButton(Localizator.s("no"), () =>
                    {

                    })
                    .SetCloseButton(true, null)
                    );
            }
        }

        return false;
    }

    public void BuyMoney(int id)
    {
        // The index goes through MoneyList.GetId to pick the Purchases entry, and that entry's
        // title is what the purchaser receives.
        ShopWindow.instance.purchaser.BuyProductID(Purchases.list[MoneyList.GetId(id)].title);
    }

    /// <summary>
    /// With fuel set to true, only the fuel label is refreshed. Returns early when no main window
    /// instance exists.
    /// </summary>
    public void SetValues(bool fuel=false)
    {

        if (WindowMainController.instance == null)
            return;

        if (!fuel)
        {
            WindowMainController.instance.AllMoney.text = SFun.SetPrice((int)PlayerInfo.Get(PlayerInfo.Param.Money));
            WindowMainController.instance.PremiumMoney.text = SFun.SetPrice((int)PlayerInfo.Get(PlayerInfo.Param.PremiumMoney));
        }

        // Current fuel above the capacity is shown in green, for example 12/10; at or below
        // capacity it is plain text, as in 7/10.
        if (PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) > HangarPrefs.GetValue(PlayerInfo.Param.Fuel))
        {
            WindowMainController.instance.Fuel.text = "<color=#74a732>" + PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) + "</color>/" + HangarPrefs.GetValue(PlayerInfo.Param.Fuel);
        }
        else
        {
            WindowMainController.instance.Fuel.text = PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) + "/" + HangarPrefs.GetValue(PlayerInfo.Param.Fuel);
        }

    }
}
