/*
 * Code-behind for the live pivot view. Beyond loading its markup, it adds one behaviour: fading in
 * the sponsored background.
 */
using System.Windows;
namespace MIVEVEX.Xbox.UI.Live
{
    using System.Windows.Controls;
    using Microsoft.Xbox.Controls;
    using MIVEVEX.Xbox.Common;
    using MIVEVEX.Xbox.Common.InversionOfControl;
    using MIVEVEX.Xbox.Common.Live;
    using MIVEVEX.Xbox.Models;
    using MIVEVEX.Xbox.Services.Live;
    using Pivot = Microsoft.Xbox.Controls.Pivot;
    using PivotItem = Microsoft.Xbox.Controls.PivotItem;
    using MIVEVEX.Xbox.Services.Navigation;
    using MIVEVEX.Xbox.Common.Presentation;
    using MIVEVEX.Xbox.Services.Video;

	public partial class LivePivotView : CoreView
	{
        public LivePivotView()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Starts the fade only once the image reports that it has opened, passing 500 to
        /// OpacityAnimator.FadeIn, so the fade runs over loaded content.
        /// </summary>
        void SponsoredBackground_ImageOpened(object sender, RoutedEventArgs e)
        {
            OpacityAnimator.FadeIn(this.SponsoredBackground, 500d);
        }

    }
}
