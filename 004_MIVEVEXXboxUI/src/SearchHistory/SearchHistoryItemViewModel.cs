/*
 * One search history entry. It stores a past query, and its DisplaySearchCommand sends a message
 * to open the search page with that query as navigation data.
 */
using System.Windows.Input;
using MIVEVEX.Xbox.Services.Messages;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.SearchHistory
{
    public class SearchHistoryItemViewModel : CoreViewModel
    {
        private string searchQuery;

        public string SearchQuery
        {
            get
            {
                return searchQuery;
            }
            set
            {
                searchQuery = value;
                RaisePropertyChanged("SearchQuery");
            }
        }

        public ICommand DisplaySearchCommand
        {
            // Each read builds a new command, and SearchQuery is read only when the command runs,
            // so later edits to the query are picked up.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(() => { MessengerInstance.Send(new NavigateToMessage(Pages.SearchPage, SearchQuery)); }); }
        }
    }
}
