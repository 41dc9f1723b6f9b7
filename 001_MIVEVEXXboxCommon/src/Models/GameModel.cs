/*
 * A plain record of a game's review details, with settable properties and no logic.
 */
namespace MIVEVEX.Xbox.Models
{
    using System;

    /// <summary>
    /// The review details of a game.
    /// </summary>
    public class GameModel
    {
        public string DevelopedBy { get; set; }

        public string PublishedBy { get; set; }

        public string Description { get; set; }

        public double EditorialRating { get; set; }

        public string EditorialRatingText { get; set; }

        public bool EditorsChoice { get; set; }

        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ReleaseDate { get; set; }

        public string Genre { get; set; }

        public Uri Thumbnail { get; set; }
    }
}
