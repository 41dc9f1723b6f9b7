/*
 * Code-behind for the most popular view; it only loads its markup.
 */
using MIVEVEX.Xbox.UI;

namespace MIVEVEX.Xbox.UI.MostPopular
{
  public partial class MostPopularView : CoreView
  {
    public MostPopularView()
    {
      InitializeComponent();
    }
  }
}
