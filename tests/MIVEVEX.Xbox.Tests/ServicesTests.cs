using Xunit;

// The tests share the console stand-in, the messenger and the IoC kernel, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIVEVEX.Xbox.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Navigation;

	using GalaSoft.MvvmLight.Messaging;

	using Microsoft.Xbox.Controls;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.GamerServices;

	using MIVEVEX.Xbox.Common.Authentication;
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.Common.Resources;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services;
	using MIVEVEX.Xbox.Services.DeepLinking;
	using MIVEVEX.Xbox.Services.Legend;
	using MIVEVEX.Xbox.Services.Messages;
	using MIVEVEX.Xbox.Services.Navigation;
	using MIVEVEX.Xbox.Services.ParentalControl;
	using MIVEVEX.Xbox.Services.SignedInGamers;
	using MIVEVEX.Xbox.Services.Sound;

	using Ninject.Modules;

	/// <summary>
	/// The page TestPage.xaml names. It takes its data as CoreView does, and its back action is
	/// that data when the data is a BackAction.
	/// </summary>
	public class TestPage : XboxApplicationPage, IRefAppNavigationItem
	{
		public static readonly Uri Address = new Uri("/MIVEVEX.Xbox.Tests;component/TestPage.xaml", UriKind.Relative);

		public object Data { get; private set; }

		public BackAction BackActionValue
		{
			get { return this.Data is BackAction ? (BackAction)this.Data : BackAction.NavigateBack; }
		}

		public NavigationItemType LegendType
		{
			get { return NavigationItemType.Default; }
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			this.Data = IoC.Get<INavigationService>().GetPostNavigationData(this.NavigationContext);
		}
	}

	/// <summary>
	/// Answers lookups at once with models whose id is the one asked for.
	/// </summary>
	public class FakeVideosDataProvider : IVideosDataProvider
	{
		public void GetVideo(string id, Action<MediaContentModel> callback)
		{
			callback(new ProgramModel { Id = id });
		}

		public void GetSeries(string id, Action<SeriesModel> callback)
		{
			callback(new SeriesModel { Id = id });
		}

		public void GetPlaylistVideos(string playlistId, Action<List<MediaContentModel>, string> callback)
		{
			callback(new List<MediaContentModel> { new ProgramModel() }, playlistId);
		}

		public void GetFeaturedVideos(Action<List<MediaContentModel>> callback) { throw new NotSupportedException(); }
		public void GetAllVideoSeries(Action<List<SeriesModel>> callback) { throw new NotSupportedException(); }
		public void GetVideos(string category, Action<List<MediaContentModel>> callback) { throw new NotSupportedException(); }
		public void GetRelatedVideos(string id, Action<List<MediaContentModel>> callback) { throw new NotSupportedException(); }
		public void GetUpcomingLiveEvents(Action<List<MediaContentModel>> callback) { throw new NotSupportedException(); }
		public void GetPastLiveEvents(Action<List<MediaContentModel>> callback) { throw new NotSupportedException(); }
		public void GetLiveEvents(Action<List<MediaContentModel>> callback) { throw new NotSupportedException(); }
		public void GetMostPopularVideos(Action<List<MediaContentModel>> callback) { throw new NotSupportedException(); }
	}

	/// <summary>
	/// The Services bindings as the start makes them: one instance per service, shared across its
	/// interfaces, and the default messenger.
	/// </summary>
	public class ServicesModule : NinjectModule
	{
		public override void Load()
		{
			this.Bind<INavigationService, IAppService>().To<NavigationService>().InSingletonScope();
			this.Bind<ISoundService, IAppService>().To<SoundService>().InSingletonScope();
			this.Bind<ILegendService, IAppService>().To<LegendService>().InSingletonScope();
			this.Bind<IDeepLinkLaunchService, IAppService>().To<DeepLinkLaunchService>().InSingletonScope();
			this.Bind<ISignedInGamersProvider, IAppService>().To<SignedInGamersProvider>().InSingletonScope();
			this.Bind<IAuthenticatedUserRepository>().To<AuthenticatedUserRepository>().InSingletonScope();
			this.Bind<IParentalControlService>().To<ParentalControlService>();
			this.Bind<IParentalControlsAccessChecker>().To<ParentalControlsAccessChecker>();
			this.Bind<IVideosDataProvider>().To<FakeVideosDataProvider>();
			this.Bind<IMessenger>().ToConstant(Messenger.Default);
		}
	}

	/// <summary>
	/// Starts the services on an application frame as the start does, and records every message sent.
	/// </summary>
	internal sealed class ServicesRun : IDisposable
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

		private readonly List<IAppService> started = new List<IAppService>();

		private readonly List<MessageBase> sent = new List<MessageBase>();

		private readonly int uiErrorsBefore;

		public ServicesRun(string launchData, bool startNavigation)
		{
			Messenger.Reset();
			IoC.Initialize(new ServicesModule());
			new Application();
			this.uiErrorsBefore = UiErrors.Count;
			this.Frame = new XboxApplicationFrame();
			this.started.Add((IAppService)IoC.Get<ISoundService>());
			this.started.Add((IAppService)IoC.Get<ILegendService>());
			this.started.Add((IAppService)IoC.Get<IDeepLinkLaunchService>());
			if (startNavigation)
			{
				this.started.Add((IAppService)IoC.Get<INavigationService>());
			}

			this.started.ForEach(service => service.StartService());
			Messenger.Default.Register<MessageBase>(this, true, message => { lock (this.sent) { this.sent.Add(message); } });

			var parameters = new Dictionary<string, string>();
			if (launchData != null)
			{
				parameters["XboxLaunchData"] = launchData;
			}

			this.OnUi(() =>
			{
				Application.Current.RootVisual = this.Frame;
				Messenger.Default.Send(new ApplicationStartupMessage { InitializationParameters = parameters });
				Messenger.Default.Send(new XboxApplicationFrameLoadedMessage());
			});
		}

		public XboxApplicationFrame Frame { get; private set; }

		public List<MessageBase> Sent
		{
			get { lock (this.sent) { return this.sent.ToList(); } }
		}

		/// <summary>
		/// Exceptions thrown on the UI thread during this run.
		/// </summary>
		public List<Exception> NewUiErrors
		{
			get { lock (UiErrors) { return UiErrors.Skip(this.uiErrorsBefore).ToList(); } }
		}

		private static List<Exception> UiErrors
		{
			get { return Deployment.Current.Dispatcher.UnhandledExceptions; }
		}

		public void OnUi(Action action)
		{
			Deployment.Current.Dispatcher.BeginInvoke(action);
			Assert.True(Deployment.Current.Dispatcher.WaitUntilIdle(Timeout));
		}

		public TestPage Navigate(object data)
		{
			Messenger.Default.Send(new NavigateToMessage(TestPage.Address, data));
			Assert.True(Deployment.Current.Dispatcher.WaitUntilIdle(Timeout));
			return (TestPage)this.Frame.Content;
		}

		public T WaitFor<T>(Func<T> probe) where T : class
		{
			var watch = Stopwatch.StartNew();
			T result;
			while ((result = probe()) == null && watch.Elapsed < Timeout)
			{
				Thread.Sleep(50);
			}

			Assert.NotNull(result);
			return result;
		}

		public void Dispose()
		{
			this.started.ForEach(service => service.StopService());
			Messenger.Reset();
		}
	}

	public class ServicesTests
	{
		[Fact]
		public void NavigationHandsItsDataToThePageItNavigatesTo()
		{
			using (var run = new ServicesRun(null, true))
			{
				var data = new ProgramModel { Id = "v1" };

				var page = run.Navigate(data);

				Assert.Same(data, page.Data);
				Assert.Same(page, run.Sent.OfType<NavigatedMessage>().Last().RefAppNavigationItem);
				Assert.Null(run.Navigate(null).Data);
				Assert.Empty(run.NewUiErrors);
			}
		}

		[Theory]
		[InlineData(BackAction.NavigateBack)]
		[InlineData(BackAction.NavigateHome)]
		[InlineData(BackAction.None)]
		public void BackFollowsThePagesBackAction(BackAction backAction)
		{
			using (var run = new ServicesRun("LIVE", true))
			{
				run.Navigate("first");
				var page = run.Navigate(backAction);
				var deepLink = IoC.Get<IDeepLinkLaunchService>();
				int sentBefore = run.Sent.Count;

				run.OnUi(() => Messenger.Default.Send(new NavigateBackMessage()));

				var sent = run.Sent.Skip(sentBefore).Where(message => !(message is NavigateBackMessage)).ToList();
				var shown = run.Frame.Content;
				switch (backAction)
				{
					case BackAction.NavigateBack:
						Assert.NotSame(page, shown);
						Assert.Equal("first", ((TestPage)shown).Data);
						Assert.True(deepLink.IsApplicationLaunchedDeepLinked);
						break;
					case BackAction.NavigateHome:
						Assert.Same(page, shown);
						Assert.IsType<DeepLinkCanceledMessage>(sent[0]);
						Assert.Equal(Pages.HomePage, ((NavigateToMessage)sent[1]).PageSourceUri);
						Assert.False(deepLink.IsApplicationLaunchedDeepLinked);
						break;
					default:
						Assert.Same(page, shown);
						Assert.Empty(sent);
						Assert.True(deepLink.IsApplicationLaunchedDeepLinked);
						break;
				}
			}
		}

		[Fact]
		public void ParentalControlReportsAndFiltersEachFilterType()
		{
			using (var run = new ServicesRun(null, false))
			{
				var gamer = SignedInGamer.SignIn("ParentalTester", PlayerIndex.Three, true);
				ContentRating.RatingLimit = 12;
				try
				{
					var service = IoC.Get<IParentalControlService>();
					var allowed = new ProgramModel { ParentalRating = 12 };
					var mature = new ProgramModel { ParentalRating = 18 };
					var series = new SeriesModel();
					var programs = new List<ProgramModel> { allowed, mature };

					Assert.Equal(ContentRatingFilterType.None, service.CheckContentAccessibility(allowed));
					Assert.Equal(ContentRatingFilterType.None, service.CheckContentAccessibility(new ProgramModel { ParentalRating = -1 }));
					Assert.Equal(ContentRatingFilterType.Obfuscated, service.CheckContentAccessibility(mature));
					Assert.Equal(programs, service.FilterRestricted(programs));

					gamer.Privileges.AllowUnsafeProgramming = false;
					Assert.Equal(ContentRatingFilterType.Filtered, service.CheckContentAccessibility(mature));
					Assert.Equal(new[] { allowed }, service.FilterRestricted(programs));
					Assert.Equal(new MediaContentModel[] { series }, service.FilterRestricted(new List<MediaContentModel> { series, mature }));
				}
				finally
				{
					ContentRating.RatingLimit = int.MaxValue;
					SignedInGamer.SignOut(gamer);
				}
			}
		}

		[Theory]
		[InlineData("LIVE", "Live/LivePivotView.xaml", null)]
		[InlineData("VIDEO/v1", "ProgramPivot/ProgramPivotView.xaml", "v1")]
		[InlineData("show/ s1", "SeriesPivot/SeriesPivotView.xaml", "s1")]
		[InlineData("PLAYLIST/p1", "DeepLinkPlaylist/DeepLinkPlaylistView.xaml", "p1")]
		public void DeepLinkOpensThePageForEachKindOfLaunchData(string launchData, string page, string id)
		{
			using (var run = new ServicesRun(launchData, false))
			{
				var service = IoC.Get<IDeepLinkLaunchService>();
				Assert.True(service.IsApplicationLaunchedDeepLinked);

				run.OnUi(() => service.LaunchDeepLink());

				var message = run.WaitFor(() => run.Sent.OfType<NavigateToMessage>().FirstOrDefault());
				Assert.EndsWith(page, message.PageSourceUri.OriginalString);
				var model = message.Data as MediaContentModel;
				var playlist = message.Data as object[];
				Assert.Equal(id, model != null ? model.Id : playlist != null ? (string)playlist[0] : null);
			}
		}

		[Theory]
		[InlineData("MOVIE/1")]
		[InlineData("VIDEO/1/2")]
		public void BadLaunchDataGivesANormalStart(string launchData)
		{
			using (var run = new ServicesRun(launchData, false))
			{
				var service = IoC.Get<IDeepLinkLaunchService>();

				Assert.False(service.IsApplicationLaunchedDeepLinked);
				Assert.False(service.LaunchDeepLink());
				Assert.Empty(run.Sent.OfType<NavigateToMessage>());
			}
		}

		[Fact]
		public void LegendMapsBXAndYToBackHomeAndSearch()
		{
			using (var run = new ServicesRun(null, false))
			{
				run.OnUi(() => Messenger.Default.Send(new NavigatedMessage(new TestPage())));
				int sentBefore = run.Sent.Count;

				run.OnUi(() =>
				{
					run.Frame.RaiseGamePadButtonDown(GamePadButton.B);
					run.Frame.RaiseGamePadButtonDown(GamePadButton.X);
					run.Frame.RaiseGamePadButtonDown(GamePadButton.Y);
				});

				var sent = run.Sent.Skip(sentBefore).ToList();
				Assert.Equal(3, sent.Count);
				Assert.IsType<NavigateBackMessage>(sent[0]);
				Assert.Equal(Pages.HomePage, ((NavigateToMessage)sent[1]).PageSourceUri);
				Assert.Equal(Pages.SearchPage, ((NavigateToMessage)sent[2]).PageSourceUri);
				Assert.Equal(Localization.GetByLocalizationKey("LegendBack"), Legend.GetBButtonText(run.Frame));
				Assert.Equal(Localization.GetByLocalizationKey("LegendAppHome"), Legend.GetXButtonText(run.Frame));
				Assert.Equal(Localization.GetByLocalizationKey("LegendSearch"), Legend.GetYButtonText(run.Frame));
			}
		}
	}
}
