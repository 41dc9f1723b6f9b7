/*
 * Code-behind for the exit confirmation view; the constructor only loads the layout defined in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MIVEVEX.Xbox.UI.ConfirmExit
{
    public partial class ConfirmExitView : CoreView
    {
        public ConfirmExitView()
        {
            InitializeComponent();
        }
    }
}
