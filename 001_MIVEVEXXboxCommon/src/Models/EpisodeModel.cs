namespace MIVEVEX.Xbox.Models
{
    /// <summary>
    /// A video that belongs to a series.
    /// </summary>
    public class EpisodeModel : ProgramModel
    {
        public string SeriesName { get; set; }

        /// <summary>
        /// Id of the series' playlist.
        /// </summary>
        public string PlaylistId { get; set; }

        public int Number { get; set; }
    }
}
