/*
 * Loads past search queries from the injected repository when page data is set. It exposes them as
 * a list of item view models, one per query, in the order the repository returns them. OnDataSet
 * calls base first and then asks for the history. The repository callback replaces
 * SearchHistoryItemViewModels as a whole, which raises one change notification.
 * DisplaySearchCommand opens the search page with an empty query.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Constants;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Controls.GridLayout;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.SearchHistory
{
    public class SearchHistoryViewModel : CoreViewModel
    {
        [Ninject.Inject]
        public ISearchHistoryDataRepository SearchHistoryDataRepository { get; set; }

        private List<SearchHistoryItemViewModel> searchHistoryItemViewModels;

        public ICommand DisplaySearchCommand
        {
            // Passes string.Empty as the query, unlike each history item's command, which passes
            // its own query.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => { MessengerInstance.Send(new NavigateToMessage(Pages.SearchPage, string.Empty)); }); }
        }

        public List<SearchHistoryItemViewModel> SearchHistoryItemViewModels
        {
            get
            {
                return searchHistoryItemViewModels;
            }
            set
            {
                searchHistoryItemViewModels = value;
                RaisePropertyChanged("SearchHistoryItemViewModels");
            }
        }


        public override void OnDataSet()
        {
            base.OnDataSet();

            UpdateSearchHistory();
        }

        private void UpdateSearchHistory()
        {
            SearchHistoryDataRepository.GetSearchHistory(result =>
            {
                // A null result sets the bound list to null rather than to an empty list.
                if (result == null)
                {
                    SearchHistoryItemViewModels = null;
                    return;
                }

                SearchHistoryItemViewModels = result.Select(v =>
                    {
                        // Each item is resolved from the IoC container instead of being created
                        // with new, giving one instance per query.
                        var viewModel = IoC.Get<SearchHistoryItemViewModel>();
                        viewModel.SearchQuery = v;
                        return viewModel;
                    }).ToList();
            });
        }
    }
}
