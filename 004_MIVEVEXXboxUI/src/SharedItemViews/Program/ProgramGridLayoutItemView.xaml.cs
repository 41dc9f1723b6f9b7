/*
 * Code-behind for the program grid item view; it only loads its markup.
 */
using MIVEVEX.Xbox.UI;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Program
{
  public partial class ProgramGridLayoutItemView : CoreView
  {
    public ProgramGridLayoutItemView()
    {
      InitializeComponent();
    }
  }
}
