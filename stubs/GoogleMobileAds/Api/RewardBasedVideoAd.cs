// Stand-in for Google Mobile Ads: a rewarded video that loads at once, rewards when shown and closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private static RewardBasedVideoAd instance;
        private bool loaded;

        static RewardBasedVideoAd()
        {
            // A new scene gets a new video ad, without the old scene's handlers.
            Host.Resetting += () => instance = null;
        }

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;

            Host.Write("ad: rewarded video shown");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            loaded = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
