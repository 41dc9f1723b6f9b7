/*
 * Shows the list under a program page. When navigation data arrives, an episode asks the episode
 * provider for its series' episodes, and any other program asks the videos provider for related
 * videos by Id. Each completion callback does its work inside BeginInvoke. There it drops
 * parentally restricted items, wraps each remaining item in an item view model, sets the heading
 * and switches the visual state to "ItemsAvailableState". The injected providers must be set
 * before OnDataSet runs, because both the request and the callbacks use them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.SharedItemViews;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using Ninject;
using MIVEVEX.Xbox.Common.Resources;

namespace MIVEVEX.Xbox.UI.ProgramEpisodes
{
    public class ProgramEpisodesViewModel : CoreViewModel
    {
        #region Injected Properties
        /// <summary>
        /// Ninject fills these after construction, so they are still null inside the constructor.
        /// </summary>
        [Inject]
        public IEpisodeDataProvider EpisodeDataProvider { get; set; }

        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }


        #endregion

        #region Public Properties
        public string SeriesName
        {
            get
            {
              return seriesName;
            }

            // Raises the change notification on every set, even when the value is unchanged.
            set
            {
                seriesName = value;
                RaisePropertyChanged("SeriesName");
            }
        }

        /// <summary>
        /// Starts empty and stays empty after an episode request that returns no episodes, because
        /// it is only copied from the first episode.
        /// </summary>
        string seriesName = string.Empty;
        ProgramModel program;
        public ProgramModel Program
        {
            get
            {
                return program;
            }
            set
            {
                program = value;
                RaisePropertyChanged("Program");
            }
        }

        /// <summary>
        /// Only the episode path sets this. After a related-videos request it keeps its earlier
        /// value, which is null on a fresh instance.
        /// </summary>
        IEnumerable<EpisodeModel> episodes;
        public IEnumerable<EpisodeModel> Episodes
        {
            get
            {
                return episodes;
            }
            set
            {
                episodes = value;
                RaisePropertyChanged("Episodes");
            }
        }

        /// <summary>
        /// Both paths replace this list as a whole rather than modifying it, so the setter's
        /// notification is what tells bindings that the items changed.
        /// </summary>
        List<CoreViewModel> episodeItemViewModels;
        public List<CoreViewModel> EpisodeItemViewModels
        {
            get
            {
                return episodeItemViewModels;
            }
            set
            {
                episodeItemViewModels = value;
                RaisePropertyChanged("EpisodeItemViewModels");
            }
        }
        #endregion

        #region Handle Navigating
        public override void OnDataSet()
        {
            
            // A null or non-program Data returns here with no request made, so the visual state
            // never reaches ItemsAvailableState.
            Program = Data as ProgramModel;
            if (Program == null)
            {
                return;
            }

            // An episode passes the whole model, while other programs pass only their Id. The
            // return keeps an episode from also requesting related videos.
            if (Program is EpisodeModel)
            {
                this.EpisodeDataProvider.GetEpisodes(Program, GetEpisodesCompleted);
                return;
            }

            this.VideosDataProvider.GetRelatedVideos(Program.Id, GetVideosCompleted);
        }
        #endregion

        #region Data Methods
        public void GetEpisodesCompleted(IEnumerable<EpisodeModel> result)
        {
            // The filtering and every property write run inside the delegate given to BeginInvoke,
            // not directly in the provider's callback.
            this.BeginInvoke(() =>
                {
                    //There is just so much content we can filter to we need to do the filtering at this since the apply won't be done until the next page, and the query does not help either
                    Episodes = ParentalControlService.FilterRestricted(result);
                    this.EpisodeItemViewModels = Episodes.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
                    // First would throw on an empty sequence. With zero allowed episodes the list
                    // is empty and SeriesName keeps its previous value, yet the state below still
                    // switches.
                    if (this.Episodes.Any())
                    {
                        this.SeriesName = this.Episodes.First().SeriesName;
                    }
                    CurrentVisualStateName = "ItemsAvailableState";
                });
            
        }

        protected void GetVideosCompleted(List<MediaContentModel> result)
        {
            this.BeginInvoke(() =>
                {
                    List<MediaContentModel> filtered = ParentalControlService.FilterRestricted(result);
                    this.EpisodeItemViewModels = filtered.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
                    // Here the heading is a localized caption rather than a series name, and
                    // Episodes is left untouched.
                    this.SeriesName = Localization.GetByLocalizationKey("OverflowTitleRelated");
                    CurrentVisualStateName = "ItemsAvailableState";
                });
        }

        #endregion
    }
}
