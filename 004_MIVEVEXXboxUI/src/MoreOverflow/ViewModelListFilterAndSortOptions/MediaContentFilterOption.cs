/*
 * Filter choices for media content lists: show everything, or only movies, only series or only
 * episodes.
 */
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortOptions
{
    public enum MediaContentFilterOption
    {
        FilterOptionAll,
        FilterOptionMovieOnly,
        FilterOptionSeriesOnly,
        FilterOptionEpisodeOnly
    }
}
