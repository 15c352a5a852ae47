/// <summary>
/// Holds the string key names for stored progress, one-time tutorial flags, counters, preferences
/// and the no-ads flag. Each key is a public static field that is not readonly, so any code can
/// reassign one and change where its value is read and written. Two keys that differ in text, or
/// one string shared by two fields, would point at different or the same stored entries
/// accordingly.
/// </summary>
public static class PrefsTags
{
    public static string SAVED_LEVEL = "Saved Level";
    public static string SAVED_COLOR = "Saved Color";
    public static string FIRST_START = "First Start";
    public static string FIRST_START_SECOND_LEVEL = "First Start Second Level";
    public static string FIRST_START_THIRD_LEVEL = "First Start Third Level";
    
    public static string FIRST_DEATH = "First Death";

    public static string GAME_PASSED = "Game passed";
    public static string MAX_LEVEL_NUM = "Max level number";
    public static string COLOR_AFTER_GAME_PASSED = "last color";

    public static string SAVED_SHARE_DATA = "Saved share data";

    public static string FIRST_CUBE_ALREADY_REPAINED = "Cube already repained";
    public static string FIRST_CUBE_WRONG_COLOR = "Cube wrong color";

    public static string FIRST_BATTERY = "first battery";
    public static string FIRST_ILLUMINATOR = "first illuminator";
    public static string FIRST_CRUMBS_INCREASER = "first crumbs increaser";

    public static string ILLUMITNATOR_COUNT = "Illuminator count";
    public static string CRUMBS_LENTH = "crumbs lenth";

    public static string FIRST_BOOSTER = "first booster";

    public static string PREFERENCE_CONTROL = "Control type";
    public static string PREFERENCE_SOUND = "Sound on/off";

    public static string INFINITY_ENERGY = "Infinity energy";

    public static string ENERGY_COUNTER = "energy counter";

    public static string NO_ADS = "no ad";

    public static string MUTE = "mute";

    public static string DEATHS_COUNTER = "Death counter";
}
