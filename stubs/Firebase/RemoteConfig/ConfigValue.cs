// Stand-in for Firebase Remote Config: one config value, read as the type asked for.
using System.Globalization;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string value;

        public ConfigValue(string value)
        {
            this.value = value;
        }

        public string StringValue
        {
            get { return value ?? ""; }
        }

        public long LongValue
        {
            get
            {
                long result;
                return long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        public double DoubleValue
        {
            get
            {
                double result;
                return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }
    }
}
