/*
 * Featured videos page; its behaviour comes from CoreView and the XAML that InitializeComponent
 * loads.
 */
using System.Windows;
using System.Windows.Controls;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Controls.Rotator;

namespace MIVEVEX.Xbox.UI.Featured
{
	public partial class FeaturedVideosView : CoreView
    {
		
        public FeaturedVideosView()
        {
            InitializeComponent();
        }
    }
}
