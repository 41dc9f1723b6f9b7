/*
 * Sets up the app's Ninject object graph: Load maps each interface to the class that serves it,
 * and Ninject then supplies those objects to constructors and [Inject] properties. Thirteen
 * classes are also bound to IAppService, so resolving every IAppService binding yields all
 * thirteen of those singletons. Resolving a single IAppService fails in Ninject because it has
 * more than one binding. Singletons are created on first resolve, so a class listed here costs
 * nothing until something depends on it.
 */
using GalaSoft.MvvmLight.Messaging;

using Ninject.Modules;

using MIVEVEX.Xbox.Common.Authentication;
using MIVEVEX.Xbox.Common.Network;
using MIVEVEX.Xbox.Common.Serialization;
using MIVEVEX.Xbox.Data;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Cache;
using MIVEVEX.Xbox.Services.DeepLinking;
using MIVEVEX.Xbox.Services.Legend;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.Services.Presence;
using MIVEVEX.Xbox.Services.SignedInGamers;
using MIVEVEX.Xbox.Services.SocialNetwork;
using MIVEVEX.Xbox.Services.Sound;
using MIVEVEX.Xbox.Services.VuiApp;
using MIVEVEX.Xbox.Services.XboxAuthorization;
using MIVEVEX.Xbox.UI.Player;

namespace MIVEVEX.Xbox.UI
{
    /// <summary>
    /// Binds every interface to its class: services, providers and repositories one instance each,
    /// shared across all their interfaces; view models resolve to a new instance each time.
    /// </summary>
    public class AppModule : NinjectModule
    {
        public override void Load()
        {
            // Every IMessenger injection gets MVVM Light's process-wide default messenger.
            // Messages sent through it therefore reach handlers registered through
            // Messenger.Default directly, and the reverse also holds.
            this.Bind<IMessenger>().ToConstant(Messenger.Default);

            this.Bind<INavigationService, IAppService>().To<NavigationService>().InSingletonScope();
            this.Bind<IVuiViewService, IAppService>().To<VuiViewService>().InSingletonScope();
            // GlobalVuiAppService and LegendService are reachable only through the IAppService
            // list. Asking the kernel for the concrete class would go through Ninject's implicit
            // self-binding and create a separate, transient instance, not this singleton.
            this.Bind<IAppService>().To<GlobalVuiAppService>().InSingletonScope();
            this.Bind<IAppService>().To<LegendService>().InSingletonScope();
            this.Bind<ISoundService, IAppService>().To<SoundService>().InSingletonScope();
            this.Bind<IKinectService, IAppService>().To<KinectService>().InSingletonScope();
            this.Bind<ISignedInGamersProvider, IAppService>().To<SignedInGamersProvider>().InSingletonScope();
            this.Bind<IAuthenticationService, IAppService>().To<AuthenticationService>().InSingletonScope();
            this.Bind<IDeepLinkLaunchService, IAppService>().To<DeepLinkLaunchService>().InSingletonScope();
            this.Bind<IPresenceService, IAppService>().To<PresenceService>().InSingletonScope();
            this.Bind<ISocialNetworkPostInvoker, IAppService>().To<SocialNetworkPostInvoker>().InSingletonScope();
            // PreCacheService is bound only to IAppService, like the two services above, so it is
            // reached only when every IAppService binding is resolved.
            this.Bind<IAppService>().To<PreCacheService>().InSingletonScope();
            // One UserDataRepository object backs bookmarks, playback progress, user settings and
            // search history. All four repository interfaces read and write the same instance's
            // state.
            this.Bind(typeof(IBookmarkDataRepository), typeof(IPlaybackProgressDataRepository), typeof(IUserSettingsDataRepository),
                typeof(ISearchHistoryDataRepository), typeof(IAppService)).To<UserDataRepository>().InSingletonScope();

            // None of the bindings from here on include IAppService, so these classes never appear
            // among the app services.
            this.Bind<IAuthenticatedUserRepository>().To<AuthenticatedUserRepository>().InSingletonScope();
            this.Bind<IXboxAuthTokenRequestMaker>().To<XboxAuthTokenRequestMaker>().InSingletonScope();
            this.Bind<IAuthenticationProvider>().To<AuthenticationProvider>().InSingletonScope();
            this.Bind<IParentalControlService>().To<ParentalControlService>().InSingletonScope();
            this.Bind<IParentalControlsAccessChecker>().To<ParentalControlsAccessChecker>().InSingletonScope();
            this.Bind<IBroadcastPresenceDialogProvider>().To<BroadcastPresenceDialogProvider>().InSingletonScope();
            this.Bind<ISocialLinkProvider>().To<BingSocialLinkPostProvider>().InSingletonScope();
            // ProgramEpisodesViewModel injects both of these interfaces and receives the same
            // VideosDataProvider object in each property.
            this.Bind<IVideosDataProvider, IEpisodeDataProvider>().To<VideosDataProvider>().InSingletonScope();
            this.Bind<IReviewDataProvider>().To<ReviewDataProvider>().InSingletonScope();
            this.Bind<ISearchDataProvider>().To<SearchDataProvider>().InSingletonScope();
            this.Bind<ILocalStorageProvider>().To<LocalStorageProvider>().InSingletonScope();
            this.Bind<INetworkWebRequestMaker>().To<NetworkWebRequestMaker>().InSingletonScope();
            this.Bind<ISerialization>().To<JsonSerialization>().InSingletonScope();
            this.Bind<IProgramPlaybackInvoker>().To<ProgramPlaybackInvoker>().InSingletonScope();
        }
    }
}
