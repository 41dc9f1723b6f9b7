/*
 * Code-behind for a CoreView-based view; its constructor only calls InitializeComponent, which
 * loads the layout declared in the paired XAML.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common.Messages;
using MIVEVEX.Xbox.Common.ViewModel;
using MIVEVEX.Xbox.UI.SeriesOverview;
using MMPPF.Services.XboxServices;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Analytics;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Data;
using MIVEVEX.Xbox.Common.Helpers;

namespace MIVEVEX.Xbox.UI.SeriesPivot
{
    public partial class SeriesPivotView : CoreView
    {
        public SeriesPivotView()
        {
            InitializeComponent(); 
        }
    }
}
