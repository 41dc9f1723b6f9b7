/*
 * Code-behind for the program overview view; beyond loading its markup, it adds no behaviour.
 */
namespace MIVEVEX.Xbox.UI.ProgramInfo
{
    using System.Windows;
    using System.Windows.Controls;
    using MIVEVEX.Xbox.Common;
    using MIVEVEX.Xbox.Common.Helpers;
    using MIVEVEX.Xbox.Common.InversionOfControl;
    using MIVEVEX.Xbox.Common.Live;
    using MIVEVEX.Xbox.Common.Presentation;
    using MIVEVEX.Xbox.Models;
    using MIVEVEX.Xbox.Services.MyPlaylist;
	using MIVEVEX.Xbox.Services.Navigation;
	using MIVEVEX.Xbox.Services.VideoPlayer;

    public partial class ProgramOverviewView : CoreView
    {
        private bool isInitialized = false;

        public ProgramOverviewView()
        {
            // InitializeComponent builds the elements declared in the markup; named elements are
            // not available before it runs.
            this.InitializeComponent();
        }

        
    }
}
