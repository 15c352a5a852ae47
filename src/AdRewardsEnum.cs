/// <summary>
/// Lists two ad reward kinds, Resurect and Illuminator, spelled as declared.
/// </summary>
public enum AdRewardsEnum
{
    Resurect,
    Illuminator,
}
