/*
 * Browsing tests that start the app at Home with StartTests.Settled settings, press commands,
 * buttons or gamepad keys, and then read the pages' view models. StartAtHome records every page
 * the root Frame navigates to in shown, so tests can check that a player opened, or that a pivot
 * did not. Values are read on the UI thread through OnUi, Page and ViewModel, which waits until
 * the view model exists. Model maps program, episode and series item view models to their media
 * models. Ids joins their ids into one string, so order checks are a single string compare.
 * HeldSearch wraps the app's search provider to hold answers back and release them in any order.
 */
namespace MIVEVEX.Xbox.Tests
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Controls;
	using System.Windows.Input;

	using GalaSoft.MvvmLight.Messaging;

	using Microsoft.Xna.Framework.GamerServices;

	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.Controls.MasterPage;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services;
	using MIVEVEX.Xbox.Services.Messages;
	using MIVEVEX.Xbox.Services.Navigation;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.DeepLinkPlaylist;
	using MIVEVEX.Xbox.UI.Featured;
	using MIVEVEX.Xbox.UI.Home;
	using MIVEVEX.Xbox.UI.Live;
	using MIVEVEX.Xbox.UI.MoreOverflow;
	using MIVEVEX.Xbox.UI.MostPopular;
	using MIVEVEX.Xbox.UI.MyPlaylist;
	using MIVEVEX.Xbox.UI.OptionSelector;
	using MIVEVEX.Xbox.UI.Player;
	using MIVEVEX.Xbox.UI.ProgramPivot;
	using MIVEVEX.Xbox.UI.Programs;
	using MIVEVEX.Xbox.UI.Search;
	using MIVEVEX.Xbox.UI.SearchHistory;
	using MIVEVEX.Xbox.UI.Series;
	using MIVEVEX.Xbox.UI.SeriesEpisodes;
	using MIVEVEX.Xbox.UI.SeriesPivot;
	using MIVEVEX.Xbox.UI.SharedItemViews;
	using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
	using MIVEVEX.Xbox.UI.SharedItemViews.Program;
	using MIVEVEX.Xbox.UI.SharedItemViews.Series;
	using MIVEVEX.Xbox.UI.VodSettings;

	using Xunit;

	using XboxHost;

	/// <summary>
	/// Browsing (jobs 8-22): the app as the host starts it for a gamer with stored settings, the
	/// presses a user makes, and what the pages' view models then hold.
	/// </summary>
	public class JobsBTests
	{
		/// <summary>
		/// Reset by StartAtHome and appended on the UI thread by the Navigated handler. xUnit makes
		/// a new instance per test, so each test has its own list.
		/// </summary>
		private List<System.Type> shown;

		[Fact]
		public void Job08HomeHubShowsBackgroundPresenceAndEveryPivotView()
		{
			this.StartAtHome();

			var home = (HomeViewModel)Page().ViewModel;
			Assert.EndsWith("/img/bg-home.jpg", home.SponsoredBackgroundUrl.ToString());
			Assert.Equal(NavigationItemType.Home, home.LegendType);
			// Start-up sets the presence mode on the first signed-in gamer.
			Assert.Equal("UsageMode", SignedInGamer.SignedInGamers[0].Presence.PresenceModeString);
			// Visual-tree order of Home's pivot views. The three ProgramsView entries are the
			// three category lists.
			Program.OnUi(() => Assert.Equal(
				new[] { "SearchView", "FeaturedVideosView", "ProgramsView", "ProgramsView", "ProgramsView", "SeriesView", "VodSettingsView" },
				VisualTreeQueryHelper.FindChildrenOfType<CoreView>(AppStart.Page).Select(v => v.GetType().Name)));
		}

		[Fact]
		public void Job09FeaturedFillsTilesAndRotatorFromTheFeaturedPlaylist()
		{
			this.StartAtHome();

			var featured = ViewModel<FeaturedVideosView, FeaturedVideosViewModel>();
			// Tiles fill asynchronously; waiting for Video2 means Video1 and the rotator are set
			// too.
			Assert.True(AppStart.WaitFor(() => featured.Video2 != null));
			Assert.Equal("v-halo4-trailer", Model(featured.Video1).Id);
			Assert.Equal(5, featured.RotatorContent.Count());
		}

		[Fact]
		public void Job10CategoryListsComeFromTheirPlaylists()
		{
			this.StartAtHome();

			Program.OnUi(() =>
			{
				var lists = VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page).Select(v => (ProgramsViewModel)v.ViewModel).ToList();
				// The three lists' order and overflow keys fix which list is which for the id
				// checks below.
				Assert.Equal(new[] { "OverflowTitlePreviews", "OverflowTitleReviews", "OverflowTitleGuides" }, lists.Select(l => l.OverflowTitleKey));
				Assert.Equal("v-halo4-trailer,v-fable-preview,v-hls-clip", Ids(lists[0].Videos));
				Assert.Equal("v-halo4-review", Ids(lists[1].Videos));
				Assert.Equal("v-gears-guide,v-mass-guide", Ids(lists[2].Videos));
			});
			// The view models fill before the tiles render. This second wait checks that the
			// rendered tiles show the same ids in the same order.
			Assert.True(AppStart.WaitFor(() => VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page)
				.Select(v => string.Join(",", VisualTreeQueryHelper.FindChildrenOfType<ProgramGridLayoutItemView>(v).Select(t => Model((CoreViewModel)t.ViewModel).Id)))
				.SequenceEqual(new[] { "v-halo4-trailer,v-fable-preview,v-hls-clip", "v-halo4-review", "v-gears-guide,v-mass-guide" })));
		}

		[Fact]
		public void Job11SeriesCatalogueListsTheOngoingSeries()
		{
			this.StartAtHome();

			var series = ViewModel<SeriesView, SeriesViewModel>();
			Assert.Equal(new[] { "Dev Diaries", "Halo Diaries", "Retro Corner" },
				series.SeriesItemViewModels.Select(s => ((SeriesItemViewModel)s).SeriesModel.Title));
		}

		[Fact]
		public void Job12MostPopularOpensFromFeatured()
		{
			this.StartAtHome();

			Press(ViewModel<FeaturedVideosView, FeaturedVideosViewModel>().NavigateToMostPopularCommand);

			// The list loads after navigation, so the wait needs both the page and a non-empty
			// ListData.
			Assert.True(AppStart.WaitFor(() => AppStart.Page is MostPopularView && ((MostPopularViewModel)AppStart.Page.ViewModel).ListData.Count > 0));
			var popular = (MostPopularViewModel)Page().ViewModel;
			Assert.Equal("Most popular", popular.PageTitle);
			Assert.Equal("v-halo4-trailer,e-hd-2,v-fable-preview,v-gears-guide,v-hls-clip,e-hd-3,v-halo4-review,v-mass-guide,e-dd-1,e-hd-1", Ids(popular.ListData.Select(Model)));
		}

		[Fact]
		public void Job13MyPlaylistOpensFromFeatured()
		{
			this.StartAtHome();

			Press(ViewModel<FeaturedVideosView, FeaturedVideosViewModel>().NavigateToBookmarksCommand);

			Assert.True(AppStart.WaitFor(() => AppStart.Page is MyPlaylistView && ((MyPlaylistViewModel)AppStart.Page.ViewModel).ListData.Count > 0));
			var playlist = (MyPlaylistViewModel)Page().ViewModel;
			Assert.Equal("v-halo4-trailer,e-hd-2,v-fable-preview,v-hls-clip", Ids(playlist.ListData.Select(Model)));
			// The subtitle counts the list: four ids give "4 items".
			Assert.Equal("4 items", playlist.PageSubtitle);
		}

		[Fact]
		public void Job14LiveHubHoldsOnNowUpcomingAndPast()
		{
			this.OpenLive();

			var live = (LivePivotViewModel)Page().ViewModel;
			Assert.EndsWith("/img/bg-live.jpg", live.SponsoredBackgroundUrl.ToString());
			Program.OnUi(() => Assert.Equal(new[] { "OnNowView", "UpcomingEventsView", "PastEventsView" },
				VisualTreeQueryHelper.FindChildrenOfType<CoreView>(AppStart.Page).Select(v => v.GetType().Name)));
		}

		[Fact]
		public void Job15OnNowShowsTheLiveStreamAndPlaysIt()
		{
			this.OpenLive();
			var onNow = ViewModel<OnNowView, OnNowViewModel>();
			// The live program arrives after the page opens.
			Assert.True(AppStart.WaitFor(() => onNow.Program != null));
			Assert.Equal("E3 Live", onNow.Program.Title);
			Assert.True(onNow.Program.IsLive);
			Assert.EndsWith("/live/on-now.m3u8", onNow.Program.Video.ToString());

			Press(onNow.PlayVideoCommand);

			// Playing navigates to PlayerView, which the Navigated handler puts in shown.
			Assert.True(AppStart.WaitFor(() => this.shown.Contains(typeof(PlayerView))));
		}

		[Fact]
		public void Job16UpcomingLoadsTheUpcomingListUnderItsTitle()
		{
			this.OpenLive();

			var upcoming = ViewModel<UpcomingEventsView, UpcomingEventsViewModel>();
			Assert.True(AppStart.WaitFor(() => upcoming.ItemViewModels != null));
			Assert.Equal("Upcoming events", upcoming.OverflowTitle);
			// GetUpcomingLiveEvents reads the featured playlist (left as the code has it).
			Assert.Equal("v-halo4-trailer,e-hd-2,v-fable-preview,v-hls-clip", Ids(upcoming.ItemViewModels.Select(Model)));
			// Upcoming items play directly from their tiles.
			Assert.All(upcoming.ItemViewModels, i => Assert.True(((ProgramItemViewModel)i).IsDirectPlaybackEnabled));
		}

		[Fact]
		public void Job17PastEventsListThePastLivePlaylist()
		{
			this.OpenLive();

			var past = ViewModel<PastEventsView, PastEventsViewModel>();
			Assert.True(AppStart.WaitFor(() => past.ItemViewModels != null));
			Assert.Equal("Past events", past.OverflowTitle);
			Assert.Equal("v-live-past-2,v-live-past-1", Ids(past.ItemViewModels.Select(Model)));
		}

		[Fact]
		public void Job18SearchGivesResultsNoItemsOrNothingForAnEmptyQuery()
		{
			this.StartAtHome();
			var search = this.OpenSearch();

			// Text goes into the page's on-screen keyboard; the wait holds until the results state
			// has items.
			Type("halo");
			Assert.True(AppStart.WaitFor(() => search.CurrentVisualStateName == SearchViewModel.ItemsAvailableStateName && search.SearchItems != null));
			Assert.Equal("Results for \"halo\"", search.Title);
			Assert.Contains(search.SearchItems, i => Model(i).Id == "v-halo4-trailer");

			// Typing appends to the current query: "halo" plus "-nothing-matches" gives
			// "halo-nothing-matches".
			Type("-nothing-matches");
			Assert.True(AppStart.WaitFor(() => search.CurrentVisualStateName == SearchViewModel.MissingItemsStateName));
			Assert.Equal("halo-nothing-matches", search.SearchQuery);
			Assert.Empty(search.SearchItems);

			// Clearing the query nulls the items and ends the throttle at once, so these asserts
			// run without a wait.
			Program.OnUi(() => search.SearchQuery = string.Empty);
			Assert.Null(search.SearchItems);
			Assert.False(search.IsThrottleActive);

			// The older query's answer comes after the newer one's and is dropped.
			var held = new HeldSearch { Provider = search.SearchProvider };
			Program.OnUi(() => search.SearchProvider = held);
			Type("halo");
			Assert.True(AppStart.WaitFor(() => held.Answers.Count == 1));
			Type("-nothing-matches");
			Assert.True(AppStart.WaitFor(() => held.Answers.Count == 2));
			Program.OnUi(held.Answers[1]);
			Program.OnUi(held.Answers[0]);
			// The items are read on the UI thread, after both answers have run there.
			Assert.Empty(OnUi(() => search.SearchItems));
		}

		[Fact]
		public void Job19SearchHistoryKeepsSevenNewestFirstAndRunsAChoiceAgain()
		{
			this.StartAtHome();
			// Eight queries against a history of seven: expected newest first is q8, gears, q6
			// down to q2, with q1 dropped.
			var queries = new[] { "q1", "q2", "q3", "q4", "q5", "q6", "gears", "q8" };
			foreach (var query in queries)
			{
				this.OpenSearch();
				Type(query);
				// B returns to Home after each query, so the next Y opens a new search page.
				Program.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(GamePadButton.B));
				Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			}

			// The history pivot's view is UI.SearchHistory.SearchView, a different type from the
			// search page's UI.Search.SearchView.
			var history = ViewModel<UI.SearchHistory.SearchView, SearchHistoryViewModel>();
			Assert.True(AppStart.WaitFor(() => history.SearchHistoryItemViewModels.Count == 7));
			Assert.Equal(queries.Reverse().Take(7), history.SearchHistoryItemViewModels.Select(h => h.SearchQuery));

			// Pressing the "gears" entry runs that search again on a search page.
			AppStart.PressButton(() => VisualTreeQueryHelper.FindChildrenOfType<Button>(AppStart.Page).FirstOrDefault(b => Equals(b.Content, "gears")));

			Assert.True(AppStart.WaitFor(() => AppStart.Page is UI.Search.SearchView
				&& ((SearchViewModel)AppStart.Page.ViewModel).CurrentVisualStateName == SearchViewModel.ItemsAvailableStateName));
			var search = (SearchViewModel)Page().ViewModel;
			Assert.Equal("gears", search.SearchQuery);
			Assert.Equal("v-gears-guide", Ids(search.SearchItems.Select(Model)));
		}

		[Fact]
		public void Job20TilesOpenAProgramASeriesOrPlayDirectly()
		{
			this.StartAtHome();

			// Tile 0 of the first category list opens the pivot for that list's first program.
			PressTile<ProgramsView>(0);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is ProgramPivotView));
			Assert.Equal("v-halo4-trailer", ((ProgramPivotViewModel)Page().ViewModel).Program.Id);

			Program.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(GamePadButton.B));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			// Tile 1 of the series list is the second series, "Halo Diaries".
			PressTile<SeriesView>(1);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SeriesPivotView));
			Assert.Equal("Halo Diaries", ((SeriesPivotViewModel)Page().ViewModel).SeriesModel.Title);

			Program.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(GamePadButton.B));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			this.OpenLiveFromHome();
			var past = ViewModel<PastEventsView, PastEventsViewModel>();
			Assert.True(AppStart.WaitFor(() => past.ItemViewModels != null));
			PressTile<PastEventsView>(0);
			// SkipWhile keeps shown from the first LivePivotView on. An earlier ProgramPivotView,
			// such as the one opened by tile 0, therefore does not count. Playback must then reach
			// PlayerView without a program pivot.
			Assert.True(AppStart.WaitFor(() => this.shown.Contains(typeof(PlayerView)) && !this.shown.SkipWhile(t => t != typeof(LivePivotView)).Contains(typeof(ProgramPivotView))));
		}

		[Fact]
		public void Job21MoreOpensTheFullListAndFiltersAndSortsIt()
		{
			this.StartAtHome();
			// Each category list has its own "more" button; Single finds the one in the first
			// list.
			AppStart.PressButton(() => VisualTreeQueryHelper.FindChildrenOfType<Button>(VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page).First()).Single(b => Equals(b.Content, "more")));

			Assert.True(AppStart.WaitFor(() => AppStart.Page is MoreOverflowView));
			var more = (MoreOverflowViewModel)Page().ViewModel;
			Assert.Equal("Previews", more.PageTitle);
			Assert.Equal("3 items", more.PageSubtitle);
			Assert.Equal("v-halo4-trailer,v-fable-preview,v-hls-clip", Ids(more.ListData.Select(Model)));

			// A series' episodes, newest first at once, then filtered and sorted as chosen.
			Program.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(GamePadButton.B));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			Press(((SeriesItemViewModel)ViewModel<SeriesView, SeriesViewModel>().SeriesItemViewModels.ElementAt(1)).NavigateToSeriesOverviewCommand);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SeriesPivotView));
			var episodes = ViewModel<SeriesEpisodesView, SeriesEpisodesViewModel>();
			Assert.True(AppStart.WaitFor(() => episodes.EpisodeItemViewModels != null && episodes.EpisodeItemViewModels.Count() == 3));
			// The episode list is sent to the more page directly, titled with the series name.
			Program.OnUi(() => Messenger.Default.Send(new OpenMoreViewMessage(new MorePageData { MoreOverflowTitle = episodes.SeriesName, List = episodes.EpisodeItemViewModels.ToList() })));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is MoreOverflowView));
			more = (MoreOverflowViewModel)Page().ViewModel;
			// Episodes arrive newest first.
			Assert.Equal("e-hd-3,e-hd-2,e-hd-1", Ids(more.ListData.Select(Model)));

			// After "A to Z" the expected order is e-hd-1, e-hd-3, e-hd-2.
			this.Choose("sort", "A to Z");
			Assert.True(AppStart.WaitFor(() => Ids(more.ListData.Select(Model)) == "e-hd-1,e-hd-3,e-hd-2"));
			// The list holds only episode items, so "Series only" leaves none and the subtitle
			// reads "0 items".
			this.Choose("filter", "Series only");
			Assert.True(AppStart.WaitFor(() => more.ListData.Count == 0 && more.PageSubtitle == "0 items"));
		}

		[Fact]
		public void Job22DeepLinkedPlaylistOpensItsPage()
		{
			AppStart.Store("Tester", StoredSettings);
			// A start argument of PLAYLIST and an id opens the deep-link playlist page instead of
			// Home.
			AppStart.Start("PLAYLIST/4c54ce082db5b95aaa000020", "Tester");

			Assert.True(AppStart.WaitFor(() => AppStart.Page is DeepLinkPlaylistView && ((DeepLinkPlaylistViewModel)AppStart.Page.ViewModel).ListData.Count > 0));
			var playlist = (DeepLinkPlaylistViewModel)Page().ViewModel;
			Assert.Equal("Halo Diaries", playlist.PageTitle);
			Assert.Equal("3 items", playlist.PageSubtitle);
			Assert.Equal("e-hd-3,e-hd-2,e-hd-1", Ids(playlist.ListData.Select(Model)));
		}

		#region Helpers

		/// <summary>
		/// Searches through the app's provider, and keeps each answer until the test hands it on.
		/// </summary>
		private class HeldSearch : ISearchDataProvider
		{
			/// <summary>
			/// The provider that does the real search; held takes it from the page before replacing
			/// it.
			/// </summary>
			public ISearchDataProvider Provider;

			/// <summary>
			/// Answers are appended in arrival order. The lock guards the list because callbacks
			/// may come off the UI thread while the test polls Count.
			/// </summary>
			public readonly List<System.Action> Answers = new List<System.Action>();

			public void GetSearchResult(string query, System.Action<List<CoreModel>> callback)
			{
				// The result is kept, not delivered. Each answer becomes an action the test runs
				// later to pass that result on to the page's callback.
				this.Provider.GetSearchResult(query, result => { lock (this.Answers) { this.Answers.Add(() => callback(result)); } });
			}
		}

		private const string StoredSettings = StartTests.Settled;

		private void StartAtHome()
		{
			AppStart.Store("Tester", StoredSettings);
			var app = AppStart.Start(null, "Tester");
			this.shown = new List<System.Type>();
			// Records the type of every page the root Frame navigates to, from this start on.
			Program.OnUi(() => ((Frame)app.RootVisual).Navigated += (s, e) => this.shown.Add(e.Content.GetType()));
			// Home counts as ready only when every category list and the series list have items,
			// so no test sees a half-filled Home.
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView
				&& VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page).All(v => ((ProgramsViewModel)v.ViewModel).ProgramItemViewModels != null)
				&& ((SeriesViewModel)VisualTreeQueryHelper.FindChildrenOfType<SeriesView>(AppStart.Page).Single().ViewModel).SeriesItemViewModels != null));
		}

		private void OpenLive()
		{
			this.StartAtHome();
			this.OpenLiveFromHome();
		}

		private void OpenLiveFromHome()
		{
			Press(ViewModel<FeaturedVideosView, FeaturedVideosViewModel>().NavigateToLiveCommand);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is LivePivotView));
		}

		/// <summary>
		/// Y opens a new search page; returns its view model.
		/// </summary>
		private SearchViewModel OpenSearch()
		{
			// The current page is kept so the wait needs a new search page, not one already open.
			var before = Page();
			Program.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(GamePadButton.Y));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is UI.Search.SearchView && AppStart.Page != before));
			return (SearchViewModel)Page().ViewModel;
		}

		/// <summary>
		/// The console's keyboard types the text into the page's keyboard.
		/// </summary>
		private static void Type(string text)
		{
			// Single expects exactly one keyboard on the page.
			Program.OnUi(() => VisualTreeQueryHelper.FindChildrenOfType<RuneKeyboard>(AppStart.Page).Single().RaiseTextInput(text));
		}

		/// <summary>
		/// Moves to the button of the list's index-th tile, and presses A.
		/// </summary>
		private static void PressTile<TView>(int index) where TView : CoreView
		{
			// Tiles are the buttons whose DataContext is a SharedItemViewModel, which skips list
			// buttons such as "more".
			AppStart.PressButton(() => VisualTreeQueryHelper.FindChildrenOfType<Button>(VisualTreeQueryHelper.FindChildrenOfType<TView>(AppStart.Page).First())
				.Where(b => b.DataContext is SharedItemViewModel).ElementAtOrDefault(index));
		}

		/// <summary>
		/// Presses the button that opens the option page, then moves down from the first option to the
		/// one given there and presses A.
		/// </summary>
		private void Choose(string button, string option)
		{
			// The starting page is kept, because choosing an option should return to it.
			var page = Page();
			AppStart.PressButton(() => VisualTreeQueryHelper.FindChildrenOfType<Button>(AppStart.Page).Single(b => Equals(b.Content, button)));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is OptionSelectorView));
			var options = ((OptionSelectorData)AppStart.Page.ViewModel.Data).Options;
			Assert.Contains(option, options);
			// Focus starts on the first option, so the target's index gives the presses: index 2
			// takes two DPadDown presses and index 0 takes none.
			for (int i = options.IndexOf(option); i > 0; i--)
			{
				AppStart.Press(GamePadButton.DPadDown);
			}
			AppStart.Press(GamePadButton.A);
			Assert.True(AppStart.WaitFor(() => AppStart.Page == page));
		}

		private static CoreView Page()
		{
			return OnUi(() => AppStart.Page);
		}

		private static TViewModel ViewModel<TView, TViewModel>() where TView : CoreView where TViewModel : CoreViewModel
		{
			// The assignment inside the predicate keeps the view model once it is non-null, so the
			// caller gets the value the wait saw.
			TViewModel viewModel = null;
			Assert.True(AppStart.WaitFor(() => (viewModel = (TViewModel)VisualTreeQueryHelper.FindChildrenOfType<TView>(AppStart.Page).Single().ViewModel) != null));
			return viewModel;
		}

		private static T OnUi<T>(System.Func<T> read)
		{
			// The value is returned after Program.OnUi has run read, so it comes from the UI
			// thread.
			T value = default(T);
			Program.OnUi(() => value = read());
			return value;
		}

		private static void Press(ICommand command, object parameter = null)
		{
			Program.OnUi(() => command.Execute(parameter));
		}

		private static MediaContentModel Model(CoreViewModel item)
		{
			var program = item as ProgramItemViewModel;
			var episode = item as EpisodeItemViewModel;
			// Programs and episodes are checked first; anything else is cast to a series item, and
			// an item of another type throws InvalidCastException.
			return program != null ? (MediaContentModel)program.ProgramModel : episode != null ? episode.EpisodeModel : ((SeriesItemViewModel)item).SeriesModel;
		}

		private static string Ids(IEnumerable<MediaContentModel> models)
		{
			// Ids a and b give "a,b", so order differences fail a single string compare.
			return string.Join(",", models.Select(m => m.Id));
		}

		#endregion
	}
}
