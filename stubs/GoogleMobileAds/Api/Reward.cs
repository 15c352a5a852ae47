// Stand-in for Google Mobile Ads: the reward of a watched rewarded video.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }
}
