/*
 * Code-behind for the home view: it loads its XAML layout and fades in the sponsored background,
 * with a duration argument of 500, once that image has opened.
 */
using System.Windows;
using MIVEVEX.Xbox.Controls.SimpleVideoPlayer;

namespace MIVEVEX.Xbox.UI.Home
{
    public partial class HomeView : CoreView
    {
        public HomeView()
        {
            InitializeComponent();
        }

        private void SponsoredBackground_ImageOpened(object sender, RoutedEventArgs e)
        {
            OpacityAnimator.FadeIn(SponsoredBackground, 500d);
        }
    }
}
