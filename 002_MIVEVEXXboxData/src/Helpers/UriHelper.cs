/*
 * Builds the URIs and JSON request bodies used to query the video and playlist service. Endpoint
 * URIs join Settings.VideoApiBaseUrl directly with a path, so that base URL needs a trailing
 * slash. The search-style bodies share one composite format string that takes a page size and a
 * rules array. Each Get...PostData method formats its own rules array first and then places it
 * into that template. The playlist bodies are fixed strings, one of them with a slot for the
 * playlist id.
 */
using System;
using System.Globalization;
using MIVEVEX.Xbox.Common;

namespace MIVEVEX.Xbox.Data.Helpers
{
    public static class UriHelper
    {
        /// <summary>
        /// Sent as the value of a second tags rule, with condition containsAll, in every body built
        /// by GetSearchQueryPostData.
        /// </summary>
        private static string Tags = "xbox-360 pc movies";

        /// <summary>
        /// Begins with '?', so it only works as the last piece of a URI, which is how GetVideoUri
        /// appends it after the video id.
        /// </summary>
        private static string FieldsQueryString =
            "?fresh&fields=" +
            "videoId," +
            "metadata.name," +
            "metadata.publishDate," +
            "assets," +
            "thumbnails," +
            "metadata.ageGate," +
            "metadata.description," +
            "metadata.duration," +
            "metadata.url," +
            "metadata.title," +
            "metadata.classification," +
            "extra.videoSeries," +
            "tags," +
            "refs.m3uUrl," +
            "objectRelations";

        /// <summary>
        /// A format string: doubled braces become literal JSON braces, {0} takes the result count,
        /// and {1} takes a JSON array of rule objects inserted verbatim.
        /// </summary>
        private static string BaseQuery = @"{{" +
            "\"networks\":\"mivevex\"," +
            "\"prime\":\"false\"," +
            "\"startIndex\":0," +
            "\"matchRule\":\"matchAll\"," +
            "\"states\":\"published\"," +
            "\"count\":{0}," +
            "\"rules\":{1}," +
            "\"fields\":[" +
            "\"videoId\"," +
            "\"metadata.name\"," +
            "\"metadata.publishDate\"," +
            "\"assets\"," +
            "\"thumbnails\"," +
            "\"metadata.ageGate\"," +
            "\"metadata.description\"," +
            "\"metadata.duration\"," +
            "\"metadata.url\"," +
            "\"metadata.title\"," +
            "\"metadata.classification\"," +
            "\"extra.videoSeries\"," +
            "\"tags\"," +
            "\"refs.m3uUrl\"," +
            "\"objectRelations\"" +
            "]}}";

        /// <summary>
        /// Used as is and never passed to string.Format, so its braces are single.
        /// </summary>
        public static string PlaylistPostData = 
            @"{""fromDate"":""2010-09-01T00:00:00+0000"",""networks"":""mivevex"",""prime"":""false"",""startIndex"":0,""matchRule"":""matchAll"",""states"":""published"",""count"":100,""rules"":[{""field"":""ongoing"",""value"":""true"",""condition"":""is""}],""fields"":[""playlistId"",""metadata.name"",""metadata.publishDate"",""thumbnails"",""metadata.description"",""system.updatedAt""]}";

        /// <summary>
        /// Has to go through string.Format with the playlist id as {0}; otherwise its doubled
        /// braces stay doubled in the body.
        /// </summary>
        public static string PlaylistByIdPostData =
            @"{{""fromDate"":""2010-09-01T00:00:00+0000"",""networks"":""mivevex"",""prime"":""false"",""startIndex"":0,""matchRule"":""matchAll"",""states"":""published"",""count"":100,""rules"":[{{""field"":""playlistId"",""value"":""{0}"",""condition"":""is""}}],""fields"":[""playlistId"",""metadata.name"",""metadata.publishDate"",""thumbnails"",""metadata.description"",""system.updatedAt""]}}";

        /// <summary>
        /// Static initializers read Settings.VideoApiBaseUrl once, when the class is first used, so
        /// later changes to it do not reach this URI or PlaylistSearchUri; the Get...Uri methods
        /// read it on every call.
        /// </summary>
        public static Uri SearchUri = new Uri(string.Format(CultureInfo.InvariantCulture,
            "{0}videos/search", Settings.VideoApiBaseUrl));

        public static Uri GetVideoUri(string videoId)
        {
            return new Uri(string.Format(CultureInfo.InvariantCulture,
                "{0}videos/{1}{2}", Settings.VideoApiBaseUrl, videoId, FieldsQueryString));
        }

        public static Uri GetRelatedUri(string videoId)
        {
            return new Uri(string.Format(CultureInfo.InvariantCulture,
                "{0}videos/related/{1}", Settings.VideoApiBaseUrl, videoId));
        }

        /// <summary>
        /// Example: playlist 'abc' with the default count gives the base URL followed by
        /// 'playlists/abc?count=100'.
        /// </summary>
        public static Uri GetPlaylistUri(string playlistId, int count = 100)
        {
            return new Uri(string.Format(CultureInfo.InvariantCulture,
                "{0}playlists/{1}?count={2}", Settings.VideoApiBaseUrl, playlistId, count));
        }

        public static Uri PlaylistSearchUri = new Uri(string.Format(CultureInfo.InvariantCulture,
            "{0}playlists/search", Settings.VideoApiBaseUrl));

        public static string GetSearchQueryPostData(string query)
        {
            // Tags is concatenated in before formatting, so {0} is the only slot left for the
            // query. Example: query 'halo' gives a containsAny rule on 'halo' followed by the
            // fixed Tags rule, sent with count Settings.ResultsPageSize.
            var fmt = "[{{\"field\":\"tags\",\"value\":\"{0}\",\"condition\":\"containsAny\"}},{{\"field\":\"tags\",\"value\":\"" + Tags + "\",\"condition\":\"containsAll\"}}]";

            // The inner format runs first and its result is passed as an argument, so the rule
            // array's single braces are not parsed again by the outer format.
            return string.Format(CultureInfo.InvariantCulture,
                BaseQuery,
                Settings.ResultsPageSize,
                string.Format(CultureInfo.InvariantCulture,
                    fmt,
                    query));
        }

        public static string GetMoreEpisodesPostData(string seriesName)
        { 
            var fmt = "[{{\"value\":\"{0}\",\"field\":\"extra.videoSeries\",\"condition\":\"is\"}}]";

            return string.Format(CultureInfo.InvariantCulture,
                BaseQuery,
                Settings.ResultsPageSize,
                string.Format(CultureInfo.InvariantCulture,
                    fmt,
                    seriesName));
        }

        public static string GetGameRelatedVideosPostData(string legacyId)
        {
            var fmt = "[{{\"value\":\"{0}\",\"field\":\"objectRelations.legacyId\",\"condition\":\"is\"}}]";

            return string.Format(CultureInfo.InvariantCulture,
                BaseQuery,
                Settings.ResultsPageSize,
                string.Format(CultureInfo.InvariantCulture,
                    fmt,
                    legacyId));
        }
    }
}
