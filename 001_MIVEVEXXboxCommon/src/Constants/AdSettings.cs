namespace MIVEVEX.Xbox.Common.Constants
{
    /// <summary>
    /// Metadata sent to the ad server with each video.
    /// </summary>
    public static class AdSettings
    {
        public const string MediaId = "mivevex-xbox-video";

        public const string PlayerName = "MIVEVEXXboxPlayer";

        public const string SubPlayerName = "SMF";

        public const string PublisherName = "MIVEVEX";
    }
}
