/*
 * A series record that adds its season and episode counts.
 */
namespace MIVEVEX.Xbox.Models
{
    public class SeriesModel : MediaContentModel
    {
        public int SeasonCount { get; set; }

        public int EpisodeCount { get; set; }
    }
}
