/*
 * Produces Bing page links for a program, series, episode or live program: each method escapes a
 * title, drops it into one of the formats below and prefixes the base address.
 */
using System;
using System.Globalization;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services.SocialNetwork
{
    /// <summary>
    /// Builds Bing search links from a title by lowercasing it in the current culture and escaping
    /// it for the query, spaces as plus signs.
    /// </summary>
    public class BingSocialLinkPostProvider : ISocialLinkProvider
    {
        private const string BaseUri = "http://www.bing.com";
        private const string MovieUriExtension = "/movies/search/overview?q={0}";
        private const string EpisodeUriFormat = "/tv/episodes?q={0}&seasonnumber={1}&episodenumber={2}";
        private const string SeriesUriFormat = "/tv/overview?q={0}";
        private const string CastUriFormat = "/images/search?q={0}";
        private const string LiveUriFormat = "/search?q={0}";

        public Uri GetProgramUri(ProgramModel model)
        {
            string s = Uri.EscapeDataString(model.Title.ToLower(CultureInfo.CurrentCulture)).Replace("%20", "+");
            string ext = string.Format(CultureInfo.CurrentCulture, MovieUriExtension, s);
            return new Uri(BaseUri + ext);
        }

        public Uri GetSeriesUri(SeriesModel model)
        {
            string s = Uri.EscapeDataString(model.Title.ToLower(CultureInfo.CurrentCulture)).Replace("%20", "+");
            string ext = string.Format(CultureInfo.CurrentCulture, SeriesUriFormat, s);
            return new Uri(BaseUri + ext);
        }

        public Uri GetEpisodeUri(EpisodeModel model)
        {
            string s = Uri.EscapeDataString(model.SeriesName.ToLower(CultureInfo.CurrentCulture)).Replace("%20", "+");
            // Uses the series name, not the episode title; the season slot always receives 1 and
            // the episode slot receives model.Number.
            string ext = string.Format(CultureInfo.CurrentCulture, EpisodeUriFormat, s, 1, model.Number);
            return new Uri(BaseUri + ext);
        }

        public Uri GetLiveProgramUri(LiveProgramModel model)
        {
            // Live titles are upper-cased with the invariant culture, then escaped the same way.
            return new Uri(BaseUri + string.Format(CultureInfo.CurrentCulture, LiveUriFormat, Uri.EscapeDataString(model.Title.ToUpperInvariant()).Replace("%20", "+")));
        }
    }
}
