// Stand-in for the Unity Ads wrapper (Dordevel.Advertisement.UnityAdvertisments): there is no ad
// network here. A rewarded video is logged and counts as watched to its end, so the reward
// callback runs at once.
using System;
using UnityEngine;

namespace Dordevel.Advertisement
{
    public class UnityAdvertisments : MonoBehaviour
    {
        public string GameId;

        bool adsEnabled = false;

        public void SetEnabledAd(bool enabled)
        {
            adsEnabled = enabled;
            Debug.Log("UnityAds: " + (enabled ? "enabled" : "disabled") + " (game " + GameId + ")");
        }

        public bool isReady()
        {
            return adsEnabled;
        }

        /// <summary>
        /// onRewarded gets the placement.
        /// </summary>
        public void PlayVideoAd(string placement, Action<string> onRewarded)
        {
            if (!isReady())
            {
                Debug.Log("UnityAds: video " + placement + " not ready");
                return;
            }
            Debug.Log("UnityAds: rewarded video " + placement + " watched");
            if (onRewarded != null)
                onRewarded(placement);
        }
    }
}
