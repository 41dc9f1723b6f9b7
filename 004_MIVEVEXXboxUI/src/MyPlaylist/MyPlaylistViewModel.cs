/*
 * Backs the My Playlist page. OnDataSet sets the title, empties the list and asks the bookmark
 * repository for bookmarked content of all users. The callback removes parentally restricted items
 * and turns each remaining model into an item view model. On the UI thread it appends them to
 * ListData, then shows the missing-items state for an empty list, or otherwise the items-available
 * state plus a count subtitle.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.SharedItemViews;
using Ninject;
using MIVEVEX.Xbox.Services.Navigation;

namespace MIVEVEX.Xbox.UI.MyPlaylist
{
    public class MyPlaylistViewModel : CoreViewModel
    {
        private string pageTitle;
        private string pageSubtitle;

        [Inject]
        public IBookmarkDataRepository BookmarkDataRepository
        {
            get;
            set; 
        }
        [Inject]
        public IParentalControlService ParentalControlService
        {
            get;
            set; 
        }

        public override void OnDataSet()
        {
            // set the title labels
            PageTitle = Localization.GetByLocalizationKey("PageTitleMyPlaylist");
            // The list is cleared in place, not replaced, so the ListData setter and its subtitle
            // update do not run. Without the clear, a repeated OnDataSet would append the same
            // bookmarks again.
            ListData.Clear();
            
            BookmarkDataRepository.GetBookmarkedContentForAllUsers(GetBookmarkedContentForAllUsersCompleted);

            base.OnDataSet(); 
        }

        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        public string PageSubtitle
        {
            get { return pageSubtitle; }
            set
            {
                pageSubtitle = value;
                RaisePropertyChanged("PageSubtitle");
            }
        }
        
        private string missingItemsStateName = "MissingItemsState";
        private string itemsAvailableState = "ItemsAvailableState";

        private ObservableCollection<CoreViewModel> listData = new ObservableCollection<CoreViewModel>();

        public ObservableCollection<CoreViewModel> ListData
        {
            get { return listData; }
            set
            {
                listData = value;
                RaisePropertyChanged("ListData");
                
                // Only this setter recomputes the subtitle. Items added to the existing collection
                // do not, which is why the callback sets the subtitle again.
                PageSubtitle = CountHelper.ToFormattedItemString(ListData.Count);
            }
        }

        protected void GetBookmarkedContentForAllUsersCompleted(IEnumerable<MediaContentModel> result)
        {

            var filteredResults = ParentalControlService.FilterRestricted(result);

            BeginInvoke(() =>
            {
                foreach (var viewModel in filteredResults.Select(SharedItemViewModelHelper.GetContentItemViewModel))
                {
                    ListData.Add(viewModel);
                }

                // With no items the subtitle keeps its previous value, because only the non-empty
                // branch sets it.
                if (ListData.Count == 0)
                {
                    CurrentVisualStateName = missingItemsStateName;
                }
                else
                {
                    CurrentVisualStateName = itemsAvailableState;

                    PageSubtitle = CountHelper.ToFormattedItemString(ListData.Count);
                }
            });
        }
    }
}
