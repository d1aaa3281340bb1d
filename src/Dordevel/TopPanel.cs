/*
 * Keeps one top-bar panel showing money, premium money and fuel, found in the scene or
 * instantiated from the UI/TopPanel resource on first use. Show fills the counters from PlayerInfo
 * and HangarPrefs, and CountMoney and CountPremium later change the counter values. Both need
 * instance to be set, which Show or GenerateTopPanel ensures.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    public class TopPanel : MonoBehaviour
    {
        static TopPanel instance = null;

        void Awake()
        {
            GenerateTopPanel();
            Hide();
        }

        public Text money;
        public Text wings;
        public Text fuel;

        public static void Show()
        {
            GenerateTopPanel();
            instance.gameObject.SetActive(true);
            // Values of 1000 and up are shown in thousands with one decimal: 12345 → Round(123.45)
            // = 123 → 12.3 → "12.3K". Smaller values are shown as rounded whole numbers.
            instance.money.GetOrAddComponent<Counter>().SetFormatter((val) =>
            {
                return(
                 val >= 1000 ? (Mathf.Round(val / 100) / 10f).ToString("0.0") + "K" :
                 Mathf.Round(val) + "");
            });
            
            instance.wings.GetOrAddComponent<Counter>().SetFormatter((val) =>
            {
                return (
                     val >= 1000 ? (Mathf.Round(val / 100) / 10f).ToString("0.0") + "K" :
                     Mathf.Round(val) + "");
            });
            instance.money.GetOrAddComponent<Counter>().ForceSetNumber((int)PlayerInfo.Get(PlayerInfo.Param.Money));
            instance.wings.GetOrAddComponent<Counter>().ForceSetNumber((int)PlayerInfo.Get(PlayerInfo.Param.PremiumMoney));
            // Fuel is shown as current over maximum, both truncated to int.
            instance.fuel.text = (int)PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) + "/" + (int)HangarPrefs.GetValue(PlayerInfo.Param.Fuel);
        }

        public static void Hide()
        {
            if (instance != null)
            {
                instance.gameObject.SetActive(false);
            }
        }

        public static void GenerateTopPanel()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TopPanel>();
                if (instance == null)
                {
                    var res = (GameObject)Instantiate(Resources.Load("UI/TopPanel"));
                    instance = res.GetComponent<TopPanel>();
                }
            }
        }

        public static void CountMoney(int to, bool add = true)
        {
            // With add, the amount is added to the counter's current number: a counter at 500
            // followed by CountMoney(200) gives 700. With add false, to becomes the new value.
            instance.money.GetOrAddComponent<Counter>().number = to + (add ? instance.money.GetOrAddComponent<Counter>().number : 0);
        }

        public static void CountPremium(int to, bool add = true)
        {
            instance.wings.GetOrAddComponent<Counter>().number = to + (add ? instance.wings.GetOrAddComponent<Counter>().number : 0);
        }
    }
}
