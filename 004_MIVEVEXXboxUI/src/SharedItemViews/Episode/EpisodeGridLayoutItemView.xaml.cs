/*
 * Grid episode item view; as a CoreView, its view model gets Data or Tag when it loads.
 */
using System.Windows;
using MIVEVEX.Xbox.Common.Helpers;
using Ninject;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Episode
{
    public partial class EpisodeGridLayoutItemView : CoreView
    {
        public EpisodeGridLayoutItemView()
        {
            InitializeComponent();
        }
    }
}
