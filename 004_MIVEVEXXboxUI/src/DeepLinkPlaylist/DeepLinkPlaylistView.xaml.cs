/*
 * Code-behind for the deep-link playlist page. The constructor only loads the view's XAML through
 * InitializeComponent, and nothing else happens here.
 */
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Controls.UXModels;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MMPPF.Core;
using MMPPF.Plugins;

namespace MIVEVEX.Xbox.UI.DeepLinkPlaylist
{
	public partial class DeepLinkPlaylistView : CoreView
	{
		public DeepLinkPlaylistView()
		{
			InitializeComponent();
		}
	}
}
