namespace MIVEVEX.Xbox.Common
{
    using System;

    /// <summary>
    /// App-wide configuration. The start may replace any value (the service addresses in
    /// particular) before first use; UriHelper reads VideoApiBaseUrl once, in its static fields.
    /// </summary>
    public static class Settings
    {
        #region Service addresses

        /// <summary>
        /// Base of the video web API; must end with "/".
        /// </summary>
        public static string VideoApiBaseUrl { get; set; } = "https://api.mivevex.com/v1/";

        /// <summary>
        /// Base of the game-record API; must end with "/" ("games/{id}.json" is appended).
        /// </summary>
        public static string GameApiBaseUrl { get; set; } = "https://api.gamesite.example/legacy/v1/";

        /// <summary>
        /// Absolute address of the live stream shown as "On now".
        /// </summary>
        public static string LiveStreamUrl { get; set; } = "https://live.mivevex.com/xbox/on-now.m3u8";

        /// <summary>
        /// Format string; {0} is the gamertag.
        /// </summary>
        public static string FullAvatarUrlTemplate { get; set; } = "http://avatar.xboxlive.com/avatar/{0}/avatar-body.png";

        public static string BackgroundHomeUri { get; set; } = "https://media.mivevex.com/xbox/bg-home.jpg";

        public static string BackgroundLiveUri { get; set; } = "https://media.mivevex.com/xbox/bg-live.jpg";

        /// <summary>
        /// Relying party the XAuth token is requested for.
        /// </summary>
        public static Uri ContentProviderAuthenticatedUrn { get; set; } = new Uri("urn:mivevex:xbox:video");

        #endregion

        #region Playlists

        public static string FeaturedPlaylistId { get; set; } = "featured";

        public static string MostPopularPlaylistId { get; set; } = "most-popular";

        public static string PreviewsPlaylistId { get; set; } = "previews";

        public static string ReviewsPlaylistId { get; set; } = "reviews";

        public static string GuidesPlaylistId { get; set; } = "guides";

        public static string OnNowPlaylistId { get; set; } = "on-now";

        public static string PastLivePlaylistId { get; set; } = "past-live";

        /// <summary>
        /// Number of results asked for in each search.
        /// </summary>
        public static int ResultsPageSize { get; set; } = 50;

        #endregion

        #region Playback

        /// <summary>
        /// Assets are chosen strictly below this bitrate.
        /// </summary>
        public static int MaxBitrate { get; set; } = 2000;

        /// <summary>
        /// Format string; {0} is the video id.
        /// </summary>
        public static string ProgramMediaAssetId { get; set; } = "mivevex-{0}";

        public static AdType AdType { get; set; } = AdType.Off;

        public static int PlayerSecondsForBufferingTimeout { get; set; } = 30;

        public static bool IsPlayCountUsageEnabled { get; set; } = true;

        #endregion

        #region Authentication

        /// <summary>
        /// True: XAuth token plus the application token; false: XAuth service only.
        /// </summary>
        public static bool IsAuthenticationEnabled { get; set; } = true;

        public static bool BypassNSALCheck { get; set; } = false;

        #endregion
    }
}
