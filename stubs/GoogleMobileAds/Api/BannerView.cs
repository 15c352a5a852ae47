// Stand-in for Google Mobile Ads: a banner, never shown here.
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }
}
