namespace MIVEVEX.Xbox.Common
{
    /// <summary>
    /// The types of ads
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// Either ads are disabled or there is an error in configuration
        /// </summary>
        Off,

        /// <summary>
        /// Only continue playback after the whole media file is loaded
        /// </summary>
        Progressive,

        /// <summary>
        /// Continue playback when there are no loading hiccups
        /// </summary>
        Smooth
    }
}
