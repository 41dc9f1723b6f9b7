/*
 * Series overview page whose constructor only loads the XAML; view model setup and navigation
 * handling come from the CoreView base class.
 */
using System.Windows;
using MIVEVEX.Xbox.Common.Helpers;
using Microsoft.Xbox.Social.Sharing;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.UI.SeriesOverview
{
    public partial class SeriesOverviewView : CoreView
	{
		#region Fields

		private bool isInitialized;

		#endregion

		#region Constructor
		public SeriesOverviewView()
		{
			this.InitializeComponent();
        }
        #endregion
    }
}
