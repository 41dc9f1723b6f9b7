/*
 * Loads upcoming live events for a page section. OnDataSet asks the videos data provider for them.
 * The callback drops parentally restricted items, wraps the first eight as item view models with
 * direct playback and release date shown, then in one queued action publishes the list, the
 * overflow title and the items-available state. The more command passes that list and title to the
 * More page and is enabled only once the list is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.UI.SharedItemViews;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using Ninject;

namespace MIVEVEX.Xbox.UI.Live
{
    public class UpcomingEventsViewModel : CoreViewModel
    {
        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService {get; set;}

        public override void OnDataSet()
        {
            // The request is asynchronous; its results arrive later in GetVideosCompleted.
            VideosDataProvider.GetUpcomingLiveEvents(GetVideosCompleted);
        }

        protected void GetVideosCompleted(List<MediaContentModel> result)
        {
            // Restricted items are removed before the cut to eight. For example, 10 results with 3
            // restricted give 7 items, and 12 results with none restricted give 8.
            var filteredResults = ParentalControlService.FilterRestricted(result);
            // get a collection of the item view models from our retrieved program model array
            var items = filteredResults.Select(SharedItemViewModelHelper.GetContentItemViewModel).Take(8).ToList();
            foreach (var item in items)
            {
                // need to cast to child class in order to set direct play
                var programItem = item as MIVEVEX.Xbox.UI.SharedItemViews.Program.ProgramItemViewModel;
                programItem.IsDirectPlaybackEnabled = true;
                programItem.ReleaseDateVisibility = Visibility.Visible;
            }

            // The list, title and state are set together inside one queued action, after the item
            // view models are fully prepared.
            BeginInvoke(() =>
            {
                ItemViewModels = items;

                OverflowTitle = Localization.GetByLocalizationKey("OverflowTitleLiveUpcoming");

                CurrentVisualStateName = "ItemsAvailableState";
            }
            ); 
        }

        private string overflowTitle = string.Empty;

        public string OverflowTitle
        {
            get { return overflowTitle; }
            set
            {
                overflowTitle = value;
                RaisePropertyChanged("OverflowTitle");
            }
        }

        private List<CoreViewModel> itemViewModels;

        public List<CoreViewModel> ItemViewModels
        {
            get { return itemViewModels; }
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
                // CanExecute stays false until GetVideosCompleted sets ItemViewModels. The More
                // page receives the same list reference, not a copy.
                return new RelayCommand(() => MessengerInstance.Send(new OpenMoreViewMessage(new MorePageData
                {
                    MoreOverflowTitle = OverflowTitle,
                    List = ItemViewModels
                })), () => ItemViewModels != null);
            }
        }
    }
}
