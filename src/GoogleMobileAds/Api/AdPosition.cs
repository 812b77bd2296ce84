namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Position of a banner on the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Passed and saved as these numbers, so keep them fixed.
        /// </summary>
        Top = 0,
        Bottom = 1,
    }
}
