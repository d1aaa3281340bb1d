// Stand-in for the AdMob wrapper (Dordevel.Advertisement.AdmobAdvertisments): there is no ad
// network here. It keeps whether ads are on (saved when asked, as the "no ads" purchase does) and
// whether the banner shows, and logs the banner changes and interstitials it would show.
using UnityEngine;

namespace Dordevel.Advertisement
{
    public class AdmobAdvertisments : MonoBehaviour
    {
        public string bannerId;
        public string interId;

        bool loaded = false;
        bool adsEnabled = true;
        bool banner = false;

        void Load()
        {
            if (!loaded)
            {
                loaded = true;
                adsEnabled = PlayerPrefs.GetInt("ads_disabled") == 0;
            }
        }

        /// <summary>
        /// save keeps the choice for later runs.
        /// </summary>
        public void Init(bool enabled, bool save)
        {
            loaded = true;
            adsEnabled = enabled;
            if (save)
            {
                PlayerPrefs.SetInt("ads_disabled", enabled ? 0 : 1);
                PlayerPrefs.Save();
            }
            Debug.Log("AdMob: ads " + (enabled ? "enabled" : "disabled"));
            if (!enabled)
                SetBanner(false);
        }

        public bool IsEnabled()
        {
            Load();
            return adsEnabled;
        }

        public void SetBanner(bool show)
        {
            show = show && IsEnabled();
            if (show != banner)
            {
                banner = show;
                Debug.Log("AdMob: banner " + bannerId + (show ? " shown" : " hidden"));
            }
        }

        public void Show()
        {
            if (IsEnabled())
                Debug.Log("AdMob: interstitial " + interId + " shown");
        }
    }
}
