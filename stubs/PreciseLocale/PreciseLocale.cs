// Stand-in for PreciseLocale: the system's region.
using System.Globalization;

public static class PreciseLocale
{
    public static string GetRegion()
    {
        return RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }
}
