/*
 * Code-behind for the series list item view; it only loads its markup.
 */
using MIVEVEX.Xbox.UI;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Series
{
  public partial class SeriesListLayoutItemView : CoreView
  {
    public SeriesListLayoutItemView()
    {
      InitializeComponent();
    }
  }
}
