/*
 * Code-behind for an episode list item view; it only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Media.Animation;
using MIVEVEX.Xbox.Services.Events.Common;
using MIVEVEX.Xbox.UI.SharedItemViews;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Episode
{
    public partial class EpisodeListLayoutItemView : CoreView
    {
        public EpisodeListLayoutItemView()
        {
            InitializeComponent();
        }
    }
}
