namespace MIVEVEX.Xbox.Models
{
    using System;

    /// <summary>
    /// A video or a series.
    /// </summary>
    public class MediaContentModel : CoreModel
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime ReleaseDate { get; set; }

        /// <summary>
        /// The item's web page, used when sharing it.
        /// </summary>
        public Uri Link { get; set; }

        public Uri Thumbnail { get; set; }
    }
}
