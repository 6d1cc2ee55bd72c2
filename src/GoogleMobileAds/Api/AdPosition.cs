namespace GoogleMobileAds.Api
{
    /// <summary>
    ///  Predefined positions for the ad view container.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Top edge: Horizontally centered.
        /// </summary>
        Top,

        /// <summary>
        /// Bottom edge: Horizontally centered.
        /// </summary>
        Bottom,

        /// <summary>
        /// Top-left corner.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Top-right corner.
        /// </summary>
        TopRight,

        /// <summary>
        /// Bottom-left corner.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Bottom-right corner.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Center of screen.
        /// </summary>
        Center
    }
}
