/*
 * Sort choices for genre content lists: A to Z, or Z to A.
 */
using MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortOptions
{
    public enum GenreContentSortOption
    {
        SortOptionAtoZ,
        SortOptionZtoA
    }
}
