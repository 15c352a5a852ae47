// Stand-in for Google Mobile Ads: an interstitial that loads at once and closes as soon as it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        /// <summary>
        /// Raises OnAdLoaded before returning; Google Mobile Ads loads over the network and reports
        /// later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;

            Host.Write("ad: interstitial shown");
            loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
