/*
 * Shows the most popular videos: OnDataSet sets the page title, empties the list and requests the
 * videos, and GetMostPopularVideosCompleted drops restricted items and appends view models for the
 * rest. Afterwards the visual state switches to the empty or filled layout, and in the filled case
 * the subtitle gets the formatted item count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.SharedItemViews;
using Ninject;

namespace MIVEVEX.Xbox.UI.MostPopular
{
    public class MostPopularViewModel : CoreViewModel
    {
        private string pageTitle;
        private string pageSubtitle;
        /// <summary>
        /// Names assigned to CurrentVisualStateName to switch between the empty and filled layouts.
        /// </summary>
        private string missingItemsStateName = "MissingItemsState";
        private string itemsAvailableState = "ItemsAvailableState";
        private ObservableCollection<CoreViewModel> listData = new ObservableCollection<CoreViewModel>();

        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        public override void OnDataSet()
        {
            PageTitle = Localization.GetByLocalizationKey("PageTitleMostPopular");

            // Needed because the callback appends to the collection instead of replacing it;
            // without it, a second OnDataSet would list each item twice.
            ListData.Clear(); 

            //Get Popular Videos
            VideosDataProvider.GetMostPopularVideos(GetMostPopularVideosCompleted);

            base.OnDataSet();
        }

        protected void GetMostPopularVideosCompleted(IEnumerable<MediaContentModel> result)
        {
            var filteredResults = ParentalControlService.FilterRestricted(result);
            BeginInvoke(() =>
                            {
                                foreach (var model in filteredResults.Select(SharedItemViewModelHelper.GetContentItemViewModel))
                                {
                                    // Items go into the field, not through the ListData setter, so
                                    // the collection raises its own change events and the subtitle
                                    // is set below rather than by the setter.
                                    listData.Add(model);
                                }
                                // With no results the subtitle keeps its previous value; only the
                                // filled case updates it.
                                if (ListData.Count == 0)
                                {
                                    CurrentVisualStateName = missingItemsStateName;
                                }
                                else
                                {
                                    CurrentVisualStateName = itemsAvailableState;
                                    PageSubtitle = CountHelper.ToFormattedItemString(listData.Count);
                                }
                            });
        }

        #region Model Props

        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                pageTitle = value;
                this.RaisePropertyChanged("PageTitle");
            }
        }

        public string PageSubtitle
        {
            get
            {
                return pageSubtitle;
            }
            set
            {
                pageSubtitle = value;
                this.RaisePropertyChanged("PageSubtitle");
            }
        }

        public ObservableCollection<CoreViewModel> ListData
        {
            get
            {
                return listData;
            }
            // The value must not be null, since its Count is read; PropertyChanged is raised only
            // for non-empty collections, while the subtitle is recomputed every time.
            set
            {
                listData = value;
                if (listData.Count > 0)
                {
                    this.RaisePropertyChanged("ListData");
                }
                PageSubtitle = CountHelper.ToFormattedItemString(listData.Count);
            }
        }

        #endregion
    }
}
