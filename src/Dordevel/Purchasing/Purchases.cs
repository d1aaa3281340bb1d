/*
 * Holds the fixed catalogue of in-app products as a static array of Purchase entries. Each entry
 * pairs a product title and a consumable flag with callbacks. Money, premium and fuel packs send
 * success to ShopWindow.PackBuyed with the matching PlayerInfo parameter and send failure to
 * ShopWindow.PackFail. The single non-consumable entry reconfigures ads instead. Callers pick an
 * entry from list and call Success, Fail or FailInit on it, which run the stored callbacks.
 */
using System;
using UnityEngine;
using Dordevel;

namespace Dordevel.Purchasing
{
    public class Purchases{

        /// <summary>
        /// Ids are handed out in construction order, so array order fixes each entry's id. If no
        /// other Purchase is built first, money_pack_5000k gets 0, no_ads 5, premium_pack_10k 6 and
        /// fuel_pack_10 15. Every entry here passes a failure callback, and none passes
        /// failInitCallback.
        /// </summary>
        public static Purchase[] list = new Purchase[]{
            // Money
            new Purchase ("money_pack_5000k", true, () => {
                // All five money packs have identical callbacks. The pack size exists only in the
                // title, so PackBuyed receives the parameter kind, not an amount.
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("money_pack_1000k", true, () => {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("money_pack_500k", true, () => {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("money_pack_250k", true, ()=> {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("money_pack_50k", true, () => {
                ShopWindow.PackBuyed(PlayerInfo.Param.Money);
            }, () => {
                ShopWindow.PackFail();
            }),

            // non-consumable
			new Purchase ("no_ads", false, () => {
                // This is the only entry with consumable set to false. Both paths call InitAds and
                // then aads.Init with true as the second argument. They differ in the first
                // argument, false on success and true on failure, and the failure path calls
                // InitAds once more afterwards.
                ShopWindow.instance.InitAds();
                ShopWindow.instance.aads.Init(false, true);
            }, () => {
                ShopWindow.instance.InitAds();
                ShopWindow.instance.aads.Init(true, true);
                ShopWindow.instance.InitAds();
            }),

            // Premium
            new Purchase ("premium_pack_10k", true,() => {
                // Premium packs mirror the money packs but pass PlayerInfo.Param.PremiumMoney.
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("premium_pack_4k", true,() => {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, () => {
                ShopWindow.PackFail();
            }), 
            new Purchase ("premium_pack_1500", true,() => {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("premium_pack_750", true,() => {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("premium_pack_250", true,() => {
                ShopWindow.PackBuyed(PlayerInfo.Param.PremiumMoney);
            }, () => {
                ShopWindow.PackFail();
            }),

            // Fuel
			new Purchase ("fuel_pack_500", true, () => {
                // Fuel packs pass PlayerInfo.Param.CurrentFuel.
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("fuel_pack_150", true, () => {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("fuel_pack_50", true, () => {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("fuel_pack_20", true, () => {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, () => {
                ShopWindow.PackFail();
            }),
            new Purchase ("fuel_pack_10", true, () => {
                ShopWindow.PackBuyed(PlayerInfo.Param.CurrentFuel);
            }, () => {
                ShopWindow.PackFail();
            })
            
        };

        /// <summary>
        /// One catalogue entry: a title, a consumable flag, a display price and up to three
        /// callbacks.
        /// </summary>
        public class Purchase{
            
            /// <summary>
            /// All instances share this counter. Each constructor call takes its current value as
            /// id and then increments it, so ids are consecutive within one run.
            /// </summary>
            static int currentId = 0;
            public int id;

            public string title;
            /// <summary>
            /// Stays empty until SetPrice stores a price string. Nothing here parses or checks it.
            /// </summary>
            public string priceStr = "";
            public Action callback;
            public Action failCallback;
            public Action failInitCallback;
            public bool consumable;

            /// <summary>
            /// Only callback is required; both failure callbacks default to null.
            /// </summary>
            public Purchase (string title, bool consumable, Action callback,Action failCallback = null, Action failInitCallback = null)
            {
                this.title = title;
                this.consumable = consumable;
                this.callback = callback;

                this.failCallback = failCallback;
                this.failInitCallback = failInitCallback;

                id = currentId++;
            }

            public void SetPrice(string price){
                priceStr = price;
            }

            /// <summary>
            /// Success, Fail and FailInit each run their stored callback if it is set and do
            /// nothing on null. FailInit is therefore a no-op for every entry in list.
            /// </summary>
            public void Success(){
                if (callback != null)
                    callback();
            }

            public void Fail(){
                if (failCallback != null)
                    failCallback();
            }

            public void FailInit(){
                if (failInitCallback != null)
                    failInitCallback();
            }

        }
    }
}
