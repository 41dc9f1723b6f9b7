/*
 * Picks the list-layout item views for the video template selector. Programs, series and episodes
 * each get their own list view, and extra items reuse the program list view.
 */
using System.Windows;
using System.Windows.Controls;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using MIVEVEX.Xbox.UI.SharedItemViews.Series;

namespace MIVEVEX.Xbox.UI.SharedItemViews
{
    public class VideoListLayoutDataTemplateSelector : VideoDataTemplateSelector
    {
        protected override System.Type ProgramItemViewType
        {
            get { return typeof(ProgramListLayoutItemView); }
        }

        protected override System.Type SeriesItemViewType
        {
            get { return typeof(SeriesListLayoutItemView); }
        }

        protected override System.Type EpisodeItemViewType
        {
            get { return typeof(EpisodeListLayoutItemView); }
        }

        protected override System.Type ExtraItemViewType
        {
            get { return typeof(ProgramListLayoutItemView); }
        }
    }
}
