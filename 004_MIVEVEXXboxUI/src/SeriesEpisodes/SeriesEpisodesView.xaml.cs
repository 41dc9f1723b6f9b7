/*
 * Code-behind for the series episodes view. The constructor only loads its markup through
 * InitializeComponent and adds no behaviour.
 */
namespace MIVEVEX.Xbox.UI.SeriesEpisodes
{
    using System.Windows.Controls;
    using MIVEVEX.Xbox.Common;
    using MIVEVEX.Xbox.Common.Helpers;
    using MIVEVEX.Xbox.Common.Presentation;
    using MIVEVEX.Xbox.Controls.GridLayout;
    using MIVEVEX.Xbox.Models;

    public partial class SeriesEpisodesView : CoreView
	{
		public SeriesEpisodesView()
		{
			this.InitializeComponent();
		}
   }
}
