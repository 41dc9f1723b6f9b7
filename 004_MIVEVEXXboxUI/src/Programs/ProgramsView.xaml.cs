/*
 * Code-behind for a CoreView-based view; the constructor calls InitializeComponent, which loads
 * the layout and named elements declared in the paired XAML.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common.Messages;
using MIVEVEX.Xbox.Common.ViewModel;
using MMPPF.Services.XboxServices;
using MIVEVEX.Xbox.Controls.Animations;
using System.Windows.Controls;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Controls.GridLayout;
using MIVEVEX.Xbox.Services.Analytics;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Data;
using MIVEVEX.Xbox.Services.MIVEVEXSearch;
using GalaSoft.MvvmLight.Command;

namespace MIVEVEX.Xbox.UI.Programs
{
    public partial class ProgramsView : CoreView
    {
        public ProgramsView()
        {
            InitializeComponent();
        }
    }    
}
