/*
 * Code-behind for the playback settings page; it only loads its XAML.
 */
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.UI.PlaybackSettings
{
    public partial class PlaybackSettingsView : CoreView
    {
        public PlaybackSettingsView()
        {
            InitializeComponent();
        }
    }
}
