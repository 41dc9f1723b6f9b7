/*
 * Code-behind for a CoreView-based overflow screen; its constructor only loads the XAML layout,
 * and the view has no behaviour of its own in this code.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Controls.GamePad;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using MIVEVEX.Xbox.UI.SharedItemViews.Series;
using MIVEVEX.Xbox.Common.Helpers;

namespace MIVEVEX.Xbox.UI.MoreOverflow
{
    public partial class MoreOverflowView : CoreView
    {
        #region Constructor
        public MoreOverflowView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
