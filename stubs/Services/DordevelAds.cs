// Stand-in for the maker's SDK plugin (Dordevel.DordevelAds on the prefab
// "DordevelSDK/UnityDordevelSDKPlugin"): there is no ad server here. It "loads" one interstitial,
// logs it when shown and loads the next a few seconds later.
using UnityEngine;

namespace Dordevel
{
    public class DordevelAds : MonoBehaviour
    {
        static DordevelAds instance = null;

        public bool isAdReady { get; private set; }

        void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadAd();
        }

        void LoadAd()
        {
            isAdReady = true;
        }

        public static void ShowAd()
        {
            if (instance == null || !instance.isAdReady)
            {
                Debug.Log("DordevelAds: no ad ready");
                return;
            }
            Debug.Log("DordevelAds: interstitial shown");
            instance.isAdReady = false;
            instance.Invoke("LoadAd", 3f);
        }
    }
}
