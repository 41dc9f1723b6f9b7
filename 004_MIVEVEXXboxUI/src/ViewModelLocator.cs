/*
 * Gives bindings one property per screen view model, each resolved through IoC.Get on every read.
 * The locator holds no instances, so whether a read returns a shared or a new object depends only
 * on how the container binds that type. GameDetailsViewModel and ProgramsViewModel skip reloading
 * in OnDataSet once their data is present. They keep that data across navigations only when the
 * container hands back the same instance.
 */
namespace MIVEVEX.Xbox.UI
{
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.UI.ConfirmExit;
	using MIVEVEX.Xbox.UI.DeepLinkPlaylist;
    using MIVEVEX.Xbox.UI.ErrorPrompt;
    using MIVEVEX.Xbox.UI.Featured;
    using MIVEVEX.Xbox.UI.GameDetails;
    using MIVEVEX.Xbox.UI.Home;
    using MIVEVEX.Xbox.UI.Live;
    using MIVEVEX.Xbox.UI.MostPopular;
    using MIVEVEX.Xbox.UI.MoreOverflow;
    using MIVEVEX.Xbox.UI.MyPlaylist;
    using MIVEVEX.Xbox.UI.OptionSelector;
    using MIVEVEX.Xbox.UI.Player;
    using MIVEVEX.Xbox.UI.PlaybackSettings;
	using MIVEVEX.Xbox.UI.ProgramInfo;
    using MIVEVEX.Xbox.UI.Programs;
	using MIVEVEX.Xbox.UI.ProgramPivot;
	using MIVEVEX.Xbox.UI.ProgramOverview;
	using MIVEVEX.Xbox.UI.ProgramEpisodes;
	using MIVEVEX.Xbox.UI.SearchHistory;
    using MIVEVEX.Xbox.UI.SharedItemViews.Program;
    using MIVEVEX.Xbox.UI.SignInAssociate;
    using MIVEVEX.Xbox.UI.SignIn;
    using MIVEVEX.Xbox.UI.Authentication;
    using MIVEVEX.Xbox.UI.Search;
	using MIVEVEX.Xbox.UI.Series;
	using MIVEVEX.Xbox.UI.SeriesPivot;
	using MIVEVEX.Xbox.UI.SeriesOverview;
	using MIVEVEX.Xbox.UI.SeriesEpisodes;
    using MIVEVEX.Xbox.UI.UsageSetting;
	using MIVEVEX.Xbox.UI.VodSettings;

	public class ViewModelLocator
	{
        /// <summary>
        /// A binding that reads this property twice may receive two different objects if the type
        /// is not bound as a single instance.
        /// </summary>
        public DeepLinkPlaylistViewModel DeepLinkPlaylistViewModel
        {
            get
            {
                return IoC.Get<DeepLinkPlaylistViewModel>();
            }
        }

        /// <summary>
        /// The type parameter alone selects the binding; no name or argument is passed, so two
        /// screens of one view model type cannot be told apart here.
        /// </summary>
        public FeaturedVideosViewModel FeaturedVideosViewModel
		{
			get
			{
				return IoC.Get<FeaturedVideosViewModel>();
			}
		}

		public ProgramOverviewViewModel ProgramOverviewViewModel
		{
			get
			{
				return IoC.Get<ProgramOverviewViewModel>();
			}
		}

		public ProgramEpisodesViewModel ProgramEpisodesViewModel
		{
			get
			{
				return IoC.Get<ProgramEpisodesViewModel>();
			}
		}

        public PlayerViewModel PlayerViewModel
        {
            get
            {
                return IoC.Get<PlayerViewModel>();
            }
        }

        /// <summary>
        /// This property resolves an item view model rather than a screen. ProgramsViewModel
        /// creates its items through SharedItemViewModelHelper, not through this property.
        /// </summary>
        public ProgramItemViewModel ProgramItemViewModel
        {
            get
            {
                return IoC.Get<ProgramItemViewModel>();
            }
        }

		public SeriesPivotViewModel SeriesPivotViewModel
		{
			get
			{
				return IoC.Get<SeriesPivotViewModel>();
			}
		}

		public SeriesOverviewViewModel SeriesOverviewViewModel
		{
			get
			{
				return IoC.Get<SeriesOverviewViewModel>();
			}
		}

		public SeriesEpisodesViewModel SeriesEpisodesViewModel
		{
			get
			{
				return IoC.Get<SeriesEpisodesViewModel>();
			}
		}

        /// <summary>
        /// Resolution has to fill the injected PresenceService, since HomeViewModel.OnDataSet calls
        /// it without a null check.
        /// </summary>
        public HomeViewModel HomeViewModel
        {
            get
            {
                return IoC.Get<HomeViewModel>();
            }
        }

        public MoreOverflowViewModel MoreOverflowViewModel
        {
            get
            {
                return IoC.Get<MoreOverflowViewModel>();
            }
        }

		public ProgramPivotViewModel ProgramPivotViewModel
		{
			get
			{
				return IoC.Get<ProgramPivotViewModel>();
			}
		}

        public SignInViewModel SignInViewModel
        {
            get
            {
                return IoC.Get<SignInViewModel>();
            }
        }

        public ErrorPromptViewModel ErrorPromptViewModel
        {
            get
            {
                return IoC.Get<ErrorPromptViewModel>();
            }
        }

        public VodSettingsViewModel VodSettingsViewModel
        {
            get
            {
                return IoC.Get<VodSettingsViewModel>();
            }
        }

        /// <summary>
        /// ConfirmExitViewModel declares no fields, and its commands only send messages, so how the
        /// container scopes it does not change what they do.
        /// </summary>
        public ConfirmExitViewModel ConfirmExitViewModel
        {
            get
            {
                return IoC.Get<ConfirmExitViewModel>();
            }
        }

        public SearchViewModel SearchViewModel
        {
            get
            {
                return IoC.Get<SearchViewModel>();
            }
        }

        public AssociateUserViewModel AssociateUserViewModel
        {
            get 
            { 
                return IoC.Get<AssociateUserViewModel>(); 
            }
        }

        public AssociateSucceededViewModel AssociateSucceededViewModel
        {
            get 
            { 
                return IoC.Get<AssociateSucceededViewModel>(); 
            }
        }

        public AuthenticationViewModel AuthenticationViewModel
        {
            get 
            { 
                return IoC.Get<AuthenticationViewModel>(); 
            }
        }

        public OptionSelectorViewModel OptionSelectorViewModel
        {
            get
            {
                return IoC.Get<OptionSelectorViewModel>();
            }
        }

        public PlaybackSettingsViewModel PlaybackSettingsViewModel
        {
            get
            {
                return IoC.Get<PlaybackSettingsViewModel>();
            }
        }

        public UsageSettingViewModel UsageSettingViewModel
        {
            get 
            { 
                return IoC.Get<UsageSettingViewModel>(); 
            }
        }

        public SeriesViewModel SeriesViewModel
        {
            get
            {
                return IoC.Get<SeriesViewModel>();
            }
        }

        /// <summary>
        /// Resolution has to fill VideosDataProvider and ParentalControlService, since OnDataSet
        /// and GetVideosCompleted use both without null checks.
        /// </summary>
        public ProgramsViewModel ProgramsViewModel
        {
            get
            {
                return IoC.Get<ProgramsViewModel>();
            }
        }

        public OnNowViewModel OnNowViewModel
        {
            get
            {
                return IoC.Get<OnNowViewModel>();
            }
        }

        public UpcomingEventsViewModel UpcomingEventsViewModel
        {
            get
            {
                return IoC.Get<UpcomingEventsViewModel>();
            }
        }

        public PastEventsViewModel PastEventsViewModel
        {
            get
            {
                return IoC.Get<PastEventsViewModel>();
            }
        }

        public LivePivotViewModel LivePivotViewModel
        {
            get
            {
                return IoC.Get<LivePivotViewModel>();
            }
        }

        public MyPlaylistViewModel MyPlaylistViewModel
        {
            get
            {
                return IoC.Get<MyPlaylistViewModel>();
            }
        }

        /// <summary>
        /// Resolution has to fill ReviewDataProvider, which OnDataSet calls once a game program is
        /// set as Data.
        /// </summary>
        public GameDetailsViewModel GameDetailsViewModel
        {
            get
            {
                return IoC.Get<GameDetailsViewModel>();
            }
        }

        public MostPopularViewModel MostPopularViewModel
        {
            get
            {
                return IoC.Get<MostPopularViewModel>();
            }
        }

        /// <summary>
        /// Last of the resolved view models. A new screen view model becomes bindable by adding a
        /// getter of the same form here.
        /// </summary>
        public SearchHistoryViewModel SearchHistoryViewModel
        {
            get
            {
                return IoC.Get<SearchHistoryViewModel>();
            }
        }
    }
}
