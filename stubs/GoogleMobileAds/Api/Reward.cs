// Stand-in for Google Mobile Ads: the reward of a watched rewarded video.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
