// Stand-in for the store (billing) behind Dordevel.Purchasing.Purchaser on the "UI/ShopScreen"
// prefab: there is no store here, so every purchase answers unpaid and the product's Fail()
// runs. Only a test may set payForTests, and then the product's Success() runs instead.
using UnityEngine;

namespace Dordevel.Purchasing
{
    public class Purchaser : MonoBehaviour
    {
        /// <summary>
        /// Set only by tests; nothing in the game sets it.
        /// </summary>
        public static bool payForTests = false;

        public void BuyProductID(string productId)
        {
            Purchases.Purchase product = null;
            foreach (var p in Purchases.list)
            {
                if (p.title == productId)
                    product = p;
            }
            if (product == null)
            {
                Debug.Log("Store: unknown product " + productId);
                return;
            }

            Debug.Log("Store: purchase of " + productId + " requested");
            if (payForTests)
            {
                Debug.Log("Store: " + productId + " paid");
                ShopWindow.lastBuyedItem = productId;
                product.Success();
            }
            else
            {
                Debug.Log("Store: " + productId + " not paid");
                product.Fail();
            }
        }
    }
}
