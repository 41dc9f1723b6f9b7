/*
 * Code-behind for a view built on CoreView; it adds only a constructor, which calls
 * InitializeComponent to load the layout declared in its paired XAML.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.ViewModel;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.UI.DownloadQueue;
using MIVEVEX.Xbox.UI.SharedItemViews;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using Microsoft.Xbox.Controls;
using MMPPF.Services.XboxServices;
using MIVEVEX.Xbox.Services.Messages;
using System.Windows.Controls;
using MIVEVEX.Xbox.UI.Navigation;
using MIVEVEX.Xbox.UI.MoreOverflow;
using Microsoft.WebAnalytics;
using MIVEVEX.Xbox.Services.Messages.MessengerMessages;

namespace MIVEVEX.Xbox.UI.GameDetails
{
    public partial class GameDetailsView : CoreView
    {
        public GameDetailsView()
        {
            // Must run before any element named in the markup is touched.
            InitializeComponent();
        }
    }


}
