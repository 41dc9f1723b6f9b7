/*
 * Runs a search as the user types, holding each request back until typing pauses. Setting the
 * query restarts a DispatcherTimer whose delay shrinks as the query grows, and each tick sends the
 * query to the search provider. Results come back through the dispatcher and are limited to media
 * content that parental controls allow. They are then turned into item view models and set the
 * visual state, title and subtitle. The query is saved to search history at the next navigation
 * away from the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Input;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.SharedItemViews;
using MIVEVEX.Xbox.UI;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Services.Navigation;
using Ninject;

namespace MIVEVEX.Xbox.UI.Search
{
  public class SearchViewModel : CoreViewModel
  {
    public const string ItemsAvailableStateName = "ItemsAvailableState";
    public const string MissingItemsStateName = "MissingItemsState";
    public const string SearchInProgressStateName = "SearchInProgressState";


    /// <summary>
    /// Ticks on the UI dispatcher; it is started and stopped only through IsThrottleActive.
    /// </summary>
    readonly DispatcherTimer timer;
    private bool throttleActive;
    private string searchQuery = string.Empty;
    private string title = string.Empty;
    private string subTitle = string.Empty;
    private IEnumerable<CoreViewModel> searchItems;

    [Inject]
    public ISearchDataProvider SearchProvider { get; set; }

    [Inject]
    public IParentalControlService ParentalControlService { get; set; }

    [Inject]
    public ISearchHistoryDataRepository SearchHistoryDataRepository { get; set; }

    #region --- ctor ---

    public SearchViewModel()
    {
      timer = new DispatcherTimer();
      timer.Tick += Timer_Tick;
    }

    public bool IsThrottleActive
    {
      get
      {
        return throttleActive;
        }
      set
      {
        throttleActive = value;
        // Because StartSearchResult always sets false before true, each keystroke stops the timer
        // and starts it again with the full delay.
        if (throttleActive)
        {
          this.timer.Start();
        }
        else
        {
          this.timer.Stop();
        }
      }
    }

    TimeSpan TimerInterval
    {
      get
      {
        // Shorter queries wait longer: one character waits 2 seconds, two wait 1 second, and three
        // or more wait 0.3 seconds. This is reached only for a non-empty query, as
        // StartSearchResult returns on an empty one.
        if (SearchQuery.Length == 1)
        {
          return TimeSpan.FromSeconds(2);
        }

        if (SearchQuery.Length == 2)
        {
          return TimeSpan.FromSeconds(1);
        }

        return TimeSpan.FromSeconds(0.3);
      }
    }

    #endregion

    #region --- Data ---

    public override void OnDataSet()
    {
      base.OnDataSet();

      if (string.IsNullOrEmpty(SearchQuery))
      {
        // Setting SearchQuery starts the throttle, which is stopped again so that the query passed
        // as page data is searched at once.
        SearchQuery = Data as string;
        IsThrottleActive = false;
        UpdateSearchResult();
      }

      // Unregistering first keeps a repeated OnDataSet from adding the handler twice.
      MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);
      MessengerInstance.Register<NavigatingMessage>(this, true, OnNavigating);
    }

    #region --- Event Handlers ---

    private void OnNavigating(NavigatingMessage message)
    {
      // The handler runs once per registration and records the query in place at that moment.
      MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);

      SearchHistoryDataRepository.AddSearchHistory(SearchQuery);
    }

    #endregion

    private void UpdateSearchResult()
    {
      if (string.IsNullOrEmpty(SearchQuery))
      {
        SearchItems = null;
        return;
      }

      CurrentVisualStateName = SearchInProgressStateName;
      // The query is captured so the completion callback can tell whether it is still current.
      var query = SearchQuery;
      SearchProvider.GetSearchResult(query, result => OnGetSearchResultCompleted(query, result));
    }

    public void OnGetSearchResultCompleted(string query, List<CoreModel> result)
    {
      // The provider callback may arrive off the UI thread, so the results are applied through the
      // dispatcher; the answer to a query since typed over or cleared is dropped.
      BeginInvoke(() =>
        {
          if (query != SearchQuery)
          {
            return;
          }

          // Items that are not MediaContentModel are dropped before parental filtering, so they
          // never appear in the results.
          var mediaContentList = result.OfType<MediaContentModel>();
          var filteredResult = ParentalControlService.FilterRestricted(mediaContentList).Cast<CoreModel>().ToList();

          // If no items are left after filtering, MissingItemsState is chosen; otherwise
          // ItemsAvailableState is, replacing SearchInProgressState.
          CurrentVisualStateName = filteredResult.Count() == 0 ? MissingItemsStateName : ItemsAvailableStateName;

          SearchItems = filteredResult.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
      });

    }

    private void UpdateSearchTitle()
    {
      // Null or empty results blank both title and subtitle rather than showing a zero count.
      if (SearchItems == null || SearchItems.Count() == 0)
      {
        Title = string.Empty;
        Subtitle = string.Empty;
        return;
      }

      Title = Localization.Format("SearchTitleFormat", SearchQuery);
      Subtitle = CountHelper.ToFormattedItemString(SearchItems.Count());
    }

    #region --- Public Getters/Setters ---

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
        // Every assignment, including the one in OnDataSet, goes through the throttle.
        StartSearchResult();
      }
    }

    public string Title
    {
      get
      {
        return title;
      }
      set
      {
        title = value;
        RaisePropertyChanged("Title");
      }
    }

    public string Subtitle
    {
      get
      {
        return subTitle;
      }
      set
      {
        subTitle = value;
        RaisePropertyChanged("Subtitle");
      }
    }

    public IEnumerable<CoreViewModel> SearchItems
    {
      get
      {
        return searchItems;
      }

      set
      {
        searchItems = value;
        RaisePropertyChanged("SearchItems");
        // Title and subtitle are recomputed from the new results after the change is announced.
        UpdateSearchTitle();
      }
    }

    #endregion

    #endregion

    #region ---- Throttle search

    private void StartSearchResult()
    {
      IsThrottleActive = false;

      if (string.IsNullOrEmpty(SearchQuery))
      {
        SearchItems = null;
        return;
      }

      timer.Interval = TimerInterval;
      IsThrottleActive = true;
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      // Stopping here makes each pause produce a single search, since a DispatcherTimer otherwise
      // keeps ticking.
      IsThrottleActive = false;
      UpdateSearchResult();
    }

    #endregion

    public override NavigationItemType LegendType
    {
      get { return NavigationItemType.Search; }
    }

    public ICommand GoBackCommand
    {
      get
      {
        return new RelayCommand(() =>
        {
          this.MessengerInstance.Send(new NavigateBackMessage());
        });
      }
    }

    public ICommand GoHomeCommand
    {
      get { return new RelayCommand(() => this.MessengerInstance.Send(new NavigateToMessage(Pages.HomePage))); }
    }
  }
}
