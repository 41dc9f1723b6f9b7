/*
 * Code-behind for the playlist view; it only loads its markup.
 */
using MIVEVEX.Xbox.UI;

namespace MIVEVEX.Xbox.UI.MyPlaylist
{
  public partial class MyPlaylistView : CoreView
  {
    public MyPlaylistView()
    {
      InitializeComponent();
    }
  }
}
