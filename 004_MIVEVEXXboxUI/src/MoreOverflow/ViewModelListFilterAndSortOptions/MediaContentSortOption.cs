/*
 * Sort choices for media content: by release, A to Z, or Z to A.
 */
using MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortOptions
{
    public enum MediaContentSortOption
    {
        SortOptionRelease,
        SortOptionAtoZ,
        SortOptionZtoA
    }
}
