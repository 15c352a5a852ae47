/*
 * Persistent singleton that returns store links for the build, chosen by the store field.
 * GetAppLink returns only the chosen store's link. GetAppLinks returns a space-separated string
 * that starts with the chosen store's link and then adds other links.
 */
using UnityEngine;

public class ReleaseManager : MonoBehaviour
{
    public static ReleaseManager instance = null;
    public AppStore store;

    private static string[] marketLinks = new string[]
    {
        "https://play.google.com/store/apps/details?id=com.example.mazegame",
        "https://itunes.apple.com/us/app/id0000000000",
        "https://www.amazon.com/gp/product/B000000000",
        "http://app.mi.com/details?id=com.example.mazegame"
    };


    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(this);
    }

    public string GetAppLink()
    {
        // The enum's integer value indexes marketLinks directly, so the enum's order must match
        // the array's order.
        return marketLinks[(int)store];
    }

    public string GetAppLinks()
    {
        string links = string.Empty;

        // A store value that has no case here leaves the result as an empty string.
        switch (store)
        {

            case AppStore.GooglePlay:
                links += marketLinks[0] + " " + marketLinks[1];
                break;
            case AppStore.iTunesAppStore:
                links += marketLinks[1] + " " + marketLinks[0];
                break;
            case AppStore.Amazon:
                links += marketLinks[2] + " " + marketLinks[0] + " " + marketLinks[1];
                break;
            case AppStore.MiMarket:
                links += marketLinks[3] + " " + marketLinks[0] + " " + marketLinks[1];
                break;
        }

        return links;
    }

}
