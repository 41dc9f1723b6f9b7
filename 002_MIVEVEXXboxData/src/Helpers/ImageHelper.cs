/*
 * Builds an image URI for a chosen size from a thumbnail's StyleUrl. It replaces the
 * Constants.Size token in that URL with the lowercased ImageSize name.
 */
namespace MIVEVEX.Xbox.Data.Helpers
{
    using System;
    using System.Collections.Generic;

    using MIVEVEX.Xbox.Data.Models;

    public static class ImageHelper
    {
        public enum ImageSize
        {
            Icon,
            Thumb,
            Small,
            Compact,
            Medium,
            Large,
            Square,
            Grande,
            Mobile,
            Embed,
        }

        /// <summary>
        /// An index past the end falls back to the first thumbnail. A null or empty list, or an
        /// empty StyleUrl, yields null. For example, Medium inserts "medium" into the URL.
        /// </summary>
        public static Uri GetImage(List<Thumbnail> thumbnails, ImageSize imageSize, int index = 0)
        {
            if (thumbnails != null && thumbnails.Count > 0)
            {
                if (index >= thumbnails.Count)
                {
                    index = 0;
                }

                if (string.IsNullOrEmpty(thumbnails[index].StyleUrl))
                {
                    return null;
                }

                return new Uri(thumbnails[index].StyleUrl.Replace(Constants.Size, imageSize.ToString().ToLower()));
            }

            return null;
        }
    }
}
