namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the ad's position on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        ///   <para>Top</para>
        /// </summary>
        Top,
        /// <summary>
        ///   <para>Bottom</para>
        /// </summary>
        Bottom,
        /// <summary>
        ///   <para>TopLeft</para>
        /// </summary>
        TopLeft,
        /// <summary>
        ///   <para>TopRight</para>
        /// </summary>
        TopRight,
        /// <summary>
        ///   <para>BottomLeft</para>
        /// </summary>
        BottomLeft,
        /// <summary>
        ///   <para>BottomRight</para>
        /// </summary>
        BottomRight,
        /// <summary>
        ///   <para>Center</para>
        /// </summary>
        Center
    }
}
