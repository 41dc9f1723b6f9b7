/*
 * Code-behind for a CoreView whose constructor only loads its XAML layout.
 */
using MIVEVEX.Xbox.UI;

namespace MIVEVEX.Xbox.UI.Live
{
  public partial class OnNowView : CoreView
  {
    public OnNowView()
    {
      InitializeComponent();
    }
  }
}
