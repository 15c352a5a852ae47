namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Denotes the gender of the user for ad targetting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        ///   Represents unkown gender.
        /// </summary>
        Unknown = 0,  // Same as kGADGenderUnknown.
        /// <summary>
        ///   Represents male gender.
        /// </summary>
        Male = 1,  // Same as kGADGenderMale.
        /// <summary>
        ///   Represents female gender.
        /// </summary>
        Female = 2 // Same as kGADGenderFemale.
    }
}
