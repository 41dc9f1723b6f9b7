/*
 * Code-behind for the upcoming events view; it only loads its markup.
 */
using MIVEVEX.Xbox.UI;

namespace MIVEVEX.Xbox.UI.Live
{
  public partial class UpcomingEventsView : CoreView
  {
    public UpcomingEventsView()
    {
      InitializeComponent();
    }
  }
}
