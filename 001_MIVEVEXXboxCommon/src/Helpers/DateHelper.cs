namespace MIVEVEX.Xbox.Common.Helpers
{
    using System;
    using System.Globalization;

    public static class DateHelper
    {
        /// <summary>
        /// The short date of the current culture.
        /// </summary>
        public static string ToFormattedReleaseDate(this DateTime releaseDate)
        {
            return releaseDate.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A duration as h:mm:ss, or as m:ss when under an hour.
        /// </summary>
        public static string ToFormattedString(this TimeSpan duration)
        {
            if (duration.TotalHours >= 1)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}:{1:00}:{2:00}", (int)duration.TotalHours, duration.Minutes, duration.Seconds);
            }

            return string.Format(CultureInfo.CurrentCulture, "{0}:{1:00}", duration.Minutes, duration.Seconds);
        }
    }
}
