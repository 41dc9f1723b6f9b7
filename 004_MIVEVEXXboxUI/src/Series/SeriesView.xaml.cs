/*
 * Series page that loads its XAML and relies on CoreView for view model wiring.
 */
using System.Windows;
using System.Windows.Media.Animation;
using MIVEVEX.Xbox.Common.Helpers;

namespace MIVEVEX.Xbox.UI.Series
{
    public partial class SeriesView : CoreView
    {
        public SeriesView()
        {
            this.InitializeComponent();
        }
    }
}
