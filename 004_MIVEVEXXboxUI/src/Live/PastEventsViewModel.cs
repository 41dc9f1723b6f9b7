/*
 * Loads past live events from the injected videos provider, removes parentally restricted entries
 * and publishes the rest as item view models for the view. OnDataSet starts the request, and
 * GetVideosCompleted receives the list. It builds and configures the items in the callback, then
 * passes the property updates and the switch to the items-available state to BeginInvoke.
 * OpenMoreCommand forwards the same list and title to the More page through the messenger.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Services.Messages;
using System.Windows;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Common.ViewModel;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.SharedItemViews;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using Ninject;

namespace MIVEVEX.Xbox.UI.Live
{
    public class PastEventsViewModel : CoreViewModel
    {
        /// <summary>
        /// Stays null until the first result arrives, which keeps OpenMoreCommand disabled until
        /// then.
        /// </summary>
        private List<CoreViewModel> itemViewModels = null;

        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }
        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        public override void OnDataSet()
        {
            VideosDataProvider.GetPastLiveEvents(GetVideosCompleted);
        }

        protected void GetVideosCompleted(List<MediaContentModel> result)
        {
            List<MediaContentModel> mediaContents = ParentalControlService.FilterRestricted(result);

            // Keeps only entries whose Video, read through a ProgramModel cast, is set, then maps
            // each to its shared item view model.
            var items = mediaContents.Where(m=> (m as ProgramModel).Video != null).Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
            foreach (var item in items)
            {
                // Every item is cast to ProgramItemViewModel so that direct playback and the
                // release date can be turned on for all of them.
                var programItem = item as ProgramItemViewModel;
                programItem.IsDirectPlaybackEnabled = true;
                programItem.ReleaseDateVisibility = Visibility.Visible;
            }

            BeginInvoke(new System.Action(() =>
            {
                ItemViewModels = items;
                OverflowTitle = Localization.GetByLocalizationKey("OverflowTitleLivePast");

                // Set after the list and title, so the state change comes with the data already in
                // place.
                CurrentVisualStateName = "ItemsAvailableState";
            }));
        }

        private string overflowTitle = string.Empty;
        /// <summary>
        /// Overflow page title
        /// </summary>
        public string OverflowTitle
        {
            get
            {
                return overflowTitle;
            }
            set
            {
                overflowTitle = value;
                RaisePropertyChanged("OverflowTitle");
            }
        }

        public List<CoreViewModel> ItemViewModels
        {
            get
            {
                return itemViewModels;
            }
            set
            {
                itemViewModels = value;
                RaisePropertyChanged("ItemViewModels");
            }
        }

        /// <summary>
        /// Opens the whole list on the More page under its overflow title.
        /// </summary>
        public ICommand OpenMoreCommand
        {
            get
            {
                // Builds a new command on each read; CanExecute is false while ItemViewModels is
                // null.
                return new RelayCommand(() => MessengerInstance.Send(new OpenMoreViewMessage(new MorePageData
                {
                    MoreOverflowTitle = OverflowTitle,
                    List = ItemViewModels
                })), () => ItemViewModels != null);
            }
        }
    }
}
