/*
 * Fetches every video series once, moves a fixed set of series ids to the front, and publishes the
 * list as item view models. GetSeriesCompleted reorders the provider's list in place, then maps it
 * and sets the items-available state through BeginInvoke.
 */
using System.Collections.Generic;
using System.Linq;
using MIVEVEX.Xbox.Common.ViewModel;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.UI.GameDetails;
using MIVEVEX.Xbox.UI.SharedItemViews;
using Ninject;
using GalaSoft.MvvmLight.Command;
using System;

namespace MIVEVEX.Xbox.UI.Series
{
    public class SeriesViewModel : CoreViewModel
    {
        private IEnumerable<CoreViewModel> seriesItemViewModels = null;

        /// <summary>
        /// Each found id is moved to index 0 in turn, so the last id listed ends up first. With all
        /// five present, the front reads fifth, fourth, third, second, first, followed by the rest
        /// in their original order.
        /// </summary>
        private static List<string> SeriesSort = new List<string> {
            "4c54ce082db5b95aaa000020",
            "4d2dfd830457bf5291001309",
            "4c54ce082db5b95aaa00001f",
            "4c54ce092db5b95aaa000024",
            "4c54cde72db5b952e600000b"
        };

        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }
        
        public override void OnDataSet()
        {
            // Returns before base.OnDataSet, so later data sets reuse the list already loaded.
            if (SeriesItemViewModels != null)
            {             
                return;
            }

            base.OnDataSet();

            VideosDataProvider.GetAllVideoSeries(GetSeriesCompleted);
        
        }

        protected void GetSeriesCompleted(List<SeriesModel> result)
        {
            foreach (var id in SeriesSort)
            {
              // Ids absent from the result are skipped; if an id occurs twice, only its first
              // match is moved.
              SeriesModel firstItem = result.Where(sm => sm.Id.Equals(id)).FirstOrDefault();
              if (firstItem != null) {
                result.Remove(firstItem);
                result.Insert(0, firstItem);
              }
            }

          BeginInvoke(new Action(() =>
          {
            SeriesItemViewModels = result.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();

            CurrentVisualStateName = "ItemsAvailableState";
          }));
        }
      
        
        public IEnumerable<CoreViewModel> SeriesItemViewModels
        {
            get { return seriesItemViewModels; }
            set
            {
                seriesItemViewModels = value;
                RaisePropertyChanged("SeriesItemViewModels");
            }
        }       
    }
}
