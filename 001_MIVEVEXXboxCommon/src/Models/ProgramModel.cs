namespace MIVEVEX.Xbox.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A single video.
    /// </summary>
    public class ProgramModel : MediaContentModel
    {
        public TimeSpan Duration { get; set; }

        public bool HasSubtitles { get; set; }

        public List<string> Categories { get; set; }

        /// <summary>
        /// -1 when unrated.
        /// </summary>
        public int ParentalRating { get; set; }

        public ContentRatingType ContentRatingType { get; set; }

        public string ParentalRatingSystem { get; set; }

        /// <summary>
        /// The address the player plays.
        /// </summary>
        public Uri Video { get; set; }

        public string MediaAssetId { get; set; }

        /// <summary>
        /// Legacy id of the game the video is about, if any.
        /// </summary>
        public string LegacyId { get; set; }

        public string ObjectName { get; set; }

        public bool IsGuide { get; set; }

        public bool IsGame { get; set; }

        public bool IsLive { get; set; }

        /// <summary>
        /// True when there is a video address to play.
        /// </summary>
        public bool IsPlayable
        {
            get { return this.Video != null; }
        }
    }
}
