/*
 * Code-behind for a CoreView-based view whose constructor only loads its paired XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using MIVEVEX.Xbox.Common.Messages;
using GalaSoft.MvvmLight.Messaging;
using MMPPF.Services.XboxServices;
using MIVEVEX.Xbox.Common.ViewModel;

namespace MIVEVEX.Xbox.UI.UsageSetting
{
    public partial class UsageSettingView : CoreView
    {
        public UsageSettingView()
        {
            InitializeComponent();
        }
        
    }
}
