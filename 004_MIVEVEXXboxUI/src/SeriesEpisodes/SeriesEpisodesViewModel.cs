/*
 * Loads the episodes of a series for the episodes page. OnDataSet asks the episode provider for
 * the episodes of the series. The completion callback then moves onto the dispatcher, removes the
 * episodes that parental controls restrict, and builds one item view model for each episode left.
 * The series name shown is taken from the first remaining episode.
 */
using System.Collections.Generic;
using System.Linq;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.SharedItemViews;
using Ninject;

namespace MIVEVEX.Xbox.UI.SeriesEpisodes
{
    public class SeriesEpisodesViewModel : CoreViewModel
    {
        #region Services

        [Inject]
        public IEpisodeDataProvider EpisodeDataProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        #endregion

        private string seriesName = string.Empty;
        private SeriesModel series;
        private IEnumerable<EpisodeModel> episodes;
        private List<CoreViewModel> episodeItemViewModels;

        public override void OnDataSet()
        {
            // Data that is not a SeriesModel leaves Series null, and no episodes are requested.
            Series = Data as SeriesModel;

            if (Series == null)
                return;

            EpisodeDataProvider.GetEpisodes(Series, 100, GetEpisodesCompleted);
        }

        /// <summary>
        /// The updates run through BeginInvoke. The items-available state is set even when
        /// filtering leaves no episodes, and in that case SeriesName keeps its previous value.
        /// </summary>
        public void GetEpisodesCompleted(List<EpisodeModel> result)
        {
            BeginInvoke(() =>
            {
                Episodes = ParentalControlService.FilterRestricted(result);
                // Each item view model comes from the shared helper, which gives an episode item
                // view model for an EpisodeModel.
                EpisodeItemViewModels = Episodes.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();

                if (Episodes.Any())
                    SeriesName = Episodes.First().SeriesName;

                CurrentVisualStateName = "ItemsAvailableState";
            });
        }




        public string SeriesName
        {
            get { return seriesName; }
            set
            {
                seriesName = value;
                RaisePropertyChanged("SeriesName");
            }

        }

        public SeriesModel Series
        {
            get { return series; }
            set
            {
                series = value;
                RaisePropertyChanged("Series");
            }
        }

        public IEnumerable<EpisodeModel> Episodes
        {
            get { return episodes; }
            set
            {
                episodes = value;
                RaisePropertyChanged("Episodes");
            }
        }

        public List<CoreViewModel> EpisodeItemViewModels
        {
            get { return episodeItemViewModels; }
            set
            {
                episodeItemViewModels = value;
                RaisePropertyChanged("EpisodeItemViewModels");
            }
        }

        public object SeriesModel { get; set; }
    }
}
