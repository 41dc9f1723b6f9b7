/*
 * Code-behind for the series grid layout item view; its constructor only loads the XAML.
 */
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Series
{
    public partial class SeriesGridLayoutItemView : CoreView
    {
        public SeriesGridLayoutItemView()
        {
            InitializeComponent();
        }
    }
}
