/// <summary>
/// Four app store identifiers, numbered 0 to 3 in declaration order.
/// </summary>
public enum AppStore
{
    GooglePlay,
    iTunesAppStore,
    Amazon,
    MiMarket,
}
