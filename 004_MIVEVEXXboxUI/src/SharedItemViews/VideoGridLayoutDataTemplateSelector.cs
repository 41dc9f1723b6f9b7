/*
 * Grid-layout variant of the template selector that supplies the grid item views for programs,
 * series and episodes to the base class. Extra items reuse the program grid view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using MIVEVEX.Xbox.UI.SharedItemViews.Series;

namespace MIVEVEX.Xbox.UI.SharedItemViews
{
    public class VideoGridLayoutDataTemplateSelector : VideoDataTemplateSelector
    {
        #region Abstract Properties
        protected override Type ProgramItemViewType { get { return typeof(ProgramGridLayoutItemView); } }
        protected override Type SeriesItemViewType { get { return typeof(SeriesGridLayoutItemView); } }
        protected override Type EpisodeItemViewType { get { return typeof(EpisodeGridLayoutItemView); } }
        protected override Type ExtraItemViewType { get { return typeof(ProgramGridLayoutItemView); } }
        #endregion
    }
}
