// Stand-in for Google Mobile Ads: an ad request and its builder.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            private AdRequest request = new AdRequest();

            /// <summary>
            /// Drops its argument; Google Mobile Ads adds it to the request.
            /// </summary>
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }
}
