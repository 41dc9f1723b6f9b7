/*
 * Past events page that loads its XAML and inherits everything else from CoreView.
 */
using System.Windows;
using System.Windows.Media.Animation;
using MIVEVEX.Xbox.Common.Helpers;

namespace MIVEVEX.Xbox.UI.Live
{
    public partial class PastEventsView : CoreView
    {
        public PastEventsView()
        {
            this.InitializeComponent();
        }
    }
}
