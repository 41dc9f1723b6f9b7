/*
 * Tests for details pages, playback, premium up-sell, progress, parental control, presence,
 * sharing and analytics, starting from Home's tiles. StartAtHome stores Tester's settings, starts
 * with Tester and any other gamers, and records page names in visited. Until wraps
 * AppStart.WaitFor and, on failure, reports the screen and the page trail. Tests change static
 * settings on SMFPlayer, ContentRating, Guide and Settings to steer playback and console answers.
 * The constructor and Dispose set these before and after each test. Counts of logged events,
 * up-sell requests, posts and message boxes are taken before an action, so assertions look only at
 * new entries.
 */
namespace MIVEVEX.Xbox.Tests
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Windows.Controls;
	using System.Windows.Input;

	using GalaSoft.MvvmLight.Messaging;

	using Microsoft.SilverlightMediaFramework.Core;
	using Microsoft.SilverlightMediaFramework.Core.Media;
	using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
	using Microsoft.WebAnalytics;
	using Microsoft.WebAnalytics.Data;
	using Microsoft.Xbox.Controls;
	using Microsoft.Xna.Framework.GamerServices;
	using Microsoft.Xna.Framework.Storage;

	using MIVEVEX.Xbox.Common;
	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services.Messages;
	using MIVEVEX.Xbox.Services.SocialNetwork;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.ErrorPrompt;
	using MIVEVEX.Xbox.UI.GameDetails;
	using MIVEVEX.Xbox.UI.Home;
	using MIVEVEX.Xbox.UI.Player;
	using MIVEVEX.Xbox.UI.ProgramEpisodes;
	using MIVEVEX.Xbox.UI.ProgramInfo;
	using MIVEVEX.Xbox.UI.ProgramOverview;
	using MIVEVEX.Xbox.UI.ProgramPivot;
	using MIVEVEX.Xbox.UI.Programs;
	using MIVEVEX.Xbox.UI.Series;
	using MIVEVEX.Xbox.UI.SeriesEpisodes;
	using MIVEVEX.Xbox.UI.SeriesOverview;
	using MIVEVEX.Xbox.UI.SeriesPivot;
	using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
	using MIVEVEX.Xbox.UI.SharedItemViews.Program;
	using MIVEVEX.Xbox.UI.SharedItemViews.Series;

	using Xunit;

	using Host = XboxHost.Program;

	/// <summary>
	/// Jobs 23-35: details, playback, Gold, progress, parental control, presence, sharing and
	/// analytics, from the tiles of Home as the app starts, on the console and player stand-ins.
	/// </summary>
	public class JobsCTests : IDisposable
	{
		private const string Stored = StartTests.Settled;

		/// <summary>
		/// Static and shared by every test in the class. Each StartAtHome makes a new list, and the
		/// Navigated handler appends to it on the UI thread.
		/// </summary>
		private static List<string> visited;

		/// <summary>
		/// xUnit builds the class for each test and calls Dispose after it. Every test therefore
		/// starts with a one-second playback item and ends with the values below.
		/// </summary>
		public JobsCTests()
		{
			SMFPlayer.StandInDuration = TimeSpan.FromSeconds(1);
		}

		public void Dispose()
		{
			// Puts each static value a test may change back to its setting outside these tests, so
			// one test's setup does not leak into the next.
			SMFPlayer.StandInDuration = TimeSpan.FromSeconds(10);
			SMFPlayer.NextItem = SMFPlayer.StandInOutcome.Play;
			ContentRating.RatingLimit = int.MaxValue;
			ContentRating.ConfirmationAnswer = true;
			Guide.IsVisible = false;
			Settings.AdType = AdType.Off;
			Settings.PlayerSecondsForBufferingTimeout = 30;
		}

		#region 23-28 details

		[Fact]
		public void Job23_ProgramPivotTitlesGameTabAndBlockedProgramBacksOut()
		{
			var gamer = StartAtHome();
			OpenProgram("trailer", "v-halo4-trailer");
			// The trailer's pivot has three tabs; the guide's, checked next, has two.
			Until(() =>
			{
				var pivot = (ProgramPivotViewModel)AppStart.Page.ViewModel;
				return pivot.ContentTitle == "Halo 4" && pivot.OverviewPivotTitleKey == "PivotTitleTrailer"
					&& pivot.EpisodesPivotTitle == "PivotRelatedVideos" && pivot.CurrentVisualStateName == "NotEpisodeState"
					&& Tabs() == 3;
			});
			Press(GamePadButton.B);
			Until(() => AppStart.Page is HomeView);
			OpenProgram("guide", "v-gears-guide");
			Until(() => Tabs() == 2);
			Press(GamePadButton.B);
			Until(() => AppStart.Page is HomeView);

			// The review (age 17) over the console's limit, for a gamer without unsafe programming.
			ContentRating.RatingLimit = 5;
			gamer.Privileges.AllowUnsafeProgramming = false;
			// waitForPivot is false because the pivot backs out straight away. The last two pages
			// must be ProgramPivotView and then HomeView.
			OpenProgram("review", "v-halo4-review", false);
			Until(() => Visited("ProgramPivotView", "HomeView"));
		}

		[Fact]
		public void Job24_ProgramOverviewShowsWatchStateLogsPageViewAndPlays()
		{
			var gamer = StartAtHome();
			// Only events logged after this count are searched.
			int logged = WebAnalyticsService.Current.LoggedEvents.Length;
			OpenProgram("trailer", "v-halo4-trailer");
			Until(() =>
			{
				var overview = Vm<ProgramOverviewView, ProgramOverviewViewModel>();
				return overview.PlaybackProgress == 0 && overview.CurrentVisualStateName == "NotWatchedState"
					&& overview.FormattedDuration != string.Empty && overview.ShareCommand.CanExecute(null);
			});
			// Opening the overview logs a page view carrying the program id.
			Assert.Contains(WebAnalyticsService.Current.LoggedEvents.Skip(logged), e => e.HitType == HitType.Pageview && e.Name == "Video View" && e.ActionValue == "v-halo4-trailer");
			Assert.Equal("Browsing videos", gamer.Presence.Properties["PRESENCESTATUS"]);

			// Premium is granted before Play, so no up-sell gets in the way of the player.
			gamer.Privileges.AllowPremiumVideo = true;
			Host.OnUi(() => Vm<ProgramOverviewView, ProgramOverviewViewModel>().PlayVideoCommand.Execute(null));
			Until(() => AppStart.Page is PlayerView && ((PlayerViewModel)AppStart.Page.ViewModel).Program.Id == "v-halo4-trailer");
		}

		[Fact]
		public void Job25_EpisodePivotListsMoreEpisodesAndLeavesLoadingState()
		{
			StartAtHome();
			OpenSeries("Halo Diaries");
			Until(() => Vm<SeriesEpisodesView, SeriesEpisodesViewModel>().EpisodeItemViewModels.Count == 3);
			// Playing an episode from the series list opens a program pivot titled with the
			// series. Its second tab lists more episodes.
			Host.OnUi(() => Vm<SeriesEpisodesView, SeriesEpisodesViewModel>().EpisodeItemViewModels.Cast<EpisodeItemViewModel>().Single(t => t.EpisodeModel.Id == "e-hd-2").PlayVideoCommand.Execute(null));
			Until(() =>
			{
				var pivot = (ProgramPivotViewModel)AppStart.Page.ViewModel;
				var episodes = Vm<ProgramEpisodesView, ProgramEpisodesViewModel>();
				return pivot.ContentTitle == "Halo Diaries" && pivot.EpisodesPivotTitle == "PivotTitleMoreEpisodes" && Tabs() == 2
					&& episodes.SeriesName == "Halo Diaries" && episodes.EpisodeItemViewModels.Count == 3
					&& episodes.CurrentVisualStateName == "ItemsAvailableState";
			});
		}

		[Fact]
		public void Job26_GameTabShowsTheGameRecord()
		{
			StartAtHome();
			OpenProgram("trailer", "v-halo4-trailer");
			Until(() =>
			{
				var game = Vm<GameDetailsView, GameDetailsViewModel>();
				return game.CurrentVisualStateName == "ItemsAvailableState" && game.Game.DevelopedBy == "343 Industries"
					&& game.Game.PublishedBy == "Microsoft Studios" && game.Game.Genre == "Shooter"
					&& game.Game.Description == "Master Chief & Cortana return.";
			});
		}

		[Fact]
		public void Job27_SeriesOverviewSkipsBlockedEpisodeAndPlaysTheMostRecentOther()
		{
			var gamer = StartAtHome();
			int logged = WebAnalyticsService.Current.LoggedEvents.Length;

			// e-hd-3 (age 18) is the newest; it is over the limit for a gamer without unsafe programming.
			ContentRating.RatingLimit = 6;
			gamer.Privileges.AllowUnsafeProgramming = false;
			OpenSeries("Halo Diaries");
			Until(() =>
			{
				var overview = Vm<SeriesOverviewView, SeriesOverviewViewModel>();
				return overview.Episode.Id == "e-hd-2" && !string.IsNullOrEmpty(overview.SeriesSeasonSummary);
			});
			// The series overview logs its view as an Event hit, whereas the program overview in
			// Job24 logs a Pageview.
			Until(() => WebAnalyticsService.Current.LoggedEvents.Skip(logged).Any(e => e.HitType == HitType.Event && e.Name == "Video View" && e.ActionValue == "e-hd-2"));

			gamer.Privileges.AllowPremiumVideo = true;
			Host.OnUi(() => Vm<SeriesOverviewView, SeriesOverviewViewModel>().PlayVideoCommand.Execute(null));
			// The player's source must be the chosen episode, e-hd-2.
			Until(() => AppStart.Page is PlayerView && Player().PlayState == MediaPluginState.Playing && Player().CurrentPlaylistItem.MediaSource.AbsoluteUri.Contains("/e-hd-2"));
		}

		[Fact]
		public void Job28_SeriesEpisodeListHoldsThePlayableEpisodes()
		{
			StartAtHome();
			OpenSeries("Dev Diaries");
			Until(() =>
			{
				var episodes = Vm<SeriesEpisodesView, SeriesEpisodesViewModel>();
				return episodes.CurrentVisualStateName == "ItemsAvailableState" && episodes.SeriesName == "Dev Diaries"
					&& episodes.EpisodeItemViewModels.Cast<EpisodeItemViewModel>().Select(t => t.EpisodeModel.Id).SequenceEqual(new[] { "e-dd-1" });
			});
		}

		#endregion

		#region 29-32 playback

		[Fact]
		public void Job29_PlaybackBuildsAPlainProgressiveItemUnderTheBitrateLimitAndPlaysToTheEnd()
		{
			var gamer = StartAtHome();
			gamer.Privileges.AllowPremiumVideo = true;
			OpenProgram("trailer", "v-halo4-trailer");
			PlayFromOverview();
			Host.OnUi(() =>
			{
				// The item is the 1500 bitrate MP4, progressive, with no resume point. It carries
				// no ad data while AdType is Off.
				var item = ((PlayerViewModel)AppStart.Page.ViewModel).PlaylistItems.Single();
				Assert.EndsWith("/media/v-halo4-trailer_1500.mp4", item.MediaSource.AbsoluteUri);
				Assert.Equal(DeliveryMethods.ProgressiveDownload, item.DeliveryMethod);
				Assert.Null(item.StartPosition);
				Assert.Null(item.CustomMetadata);
				Assert.Empty(Player().GlobalConfigMetadata);
			});
			// With a one-second item, playback ends and returns to the pivot, where the overview
			// shows EndedState.
			Until(() => AppStart.Page is ProgramPivotView && Vm<ProgramOverviewView, ProgramOverviewViewModel>().CurrentVisualStateName == "EndedState");
		}

		[Fact]
		public void Job29_HlsItemIsAdaptiveAndWithAdsOnTheProgressiveItemCarriesAdMetadata()
		{
			var gamer = StartAtHome();
			gamer.Privileges.AllowPremiumVideo = true;
			// Smooth ads are on, and the item is long enough that the player is still open while
			// it is inspected.
			Settings.AdType = AdType.Smooth;
			SMFPlayer.StandInDuration = TimeSpan.FromSeconds(30);
			// The message the clip's tile sends with direct playback (its pivot's game tab has no record to show).
			Host.OnUi(() => Messenger.Default.Send(new NavigateToMessage(Pages.PlayerPage, Programs("trailer").ProgramItemViewModels.Cast<ProgramItemViewModel>().Single(t => t.ProgramModel.Id == "v-hls-clip").ProgramModel)));
			// The page is ready once the player has its playlist item.
			Until(() => AppStart.Page is PlayerView && ((PlayerViewModel)AppStart.Page.ViewModel).PlaylistItems.Any());
			Host.OnUi(() =>
			{
				var item = ((PlayerViewModel)AppStart.Page.ViewModel).PlaylistItems.Single();
				Assert.Equal(DeliveryMethods.AdaptiveStreaming, item.DeliveryMethod);
				Assert.Equal("application/x-mpegURL", item.MediaType);
				Assert.Null(item.CustomMetadata);
			});
			// The clip was opened from Home, so backing out of the player returns there.
			PressBackOnPlayer();
			Until(() => AppStart.Page is HomeView);

			OpenProgram("trailer", "v-halo4-trailer");
			PlayFromOverview();
			Host.OnUi(() =>
			{
				var item = ((PlayerViewModel)AppStart.Page.ViewModel).PlaylistItems.Single();
				// With ads on, the progressive item carries a media id. The player's global config
				// marks smooth ads enabled with the string "True".
				Assert.Contains(item.CustomMetadata, m => m.Key == "Microsoft.Advertising.MediaId");
				Assert.Contains(Player().GlobalConfigMetadata, m => m.Key == "Microsoft.Advertising.IsSmoothEnabled" && (string)m.Value == "True");
			});
		}

		[Fact]
		public void Job29_FailureOrBufferingTimeoutLeadsToTheErrorPage()
		{
			var gamer = StartAtHome();
			gamer.Privileges.AllowPremiumVideo = true;
			OpenProgram("trailer", "v-halo4-trailer");
			// A failing item ends on the error page. The last three pages are pivot, player and
			// error prompt.
			SMFPlayer.NextItem = SMFPlayer.StandInOutcome.Fail;
			Play();
			Until(() => Visited("ProgramPivotView", "PlayerView", "ErrorPromptView"));

			StartAtHome().Privileges.AllowPremiumVideo = true;
			OpenProgram("trailer", "v-halo4-trailer");
			// A fresh start; the item buffers forever against a one-second timeout, which must
			// reach the error page the same way.
			Settings.PlayerSecondsForBufferingTimeout = 1;
			SMFPlayer.NextItem = SMFPlayer.StandInOutcome.BufferForever;
			Play();
			Until(() => Visited("ProgramPivotView", "PlayerView", "ErrorPromptView"));
		}

		[Fact]
		public void Job30_WithoutGoldTheUpsellShowsAndNothingPlaysUntilTheGamerGetsGold()
		{
			var gamer = StartAtHome();
			OpenProgram("trailer", "v-halo4-trailer");
			// Only up-sell requests made after this count are checked.
			int upsells = SignedInGamer.UpSellRequests.Count;
			int logged = WebAnalyticsService.Current.LoggedEvents.Length;
			// Without premium video, Play stays on the pivot, asks for one up-sell naming Tester,
			// and logs no Video Start.
			Play();
			Until(() => AppStart.Page is ProgramPivotView && SignedInGamer.UpSellRequests.Count == upsells + 1);
			Assert.Equal("Tester", SignedInGamer.UpSellRequests.Last());
			Assert.DoesNotContain(WebAnalyticsService.Current.LoggedEvents.Skip(logged), e => e.Name == "Video Start");

			// The gamer buys Gold in the up-sell guide.
			Guide.IsVisible = true;
			Play();
			// While the guide shows, Play reaches the player and asks again, bringing the count to
			// two more. Granting premium and closing the guide lets playback start.
			Until(() => AppStart.Page is PlayerView && SignedInGamer.UpSellRequests.Count == upsells + 2);
			gamer.Privileges.AllowPremiumVideo = true;
			Guide.IsVisible = false;
			Until(() => Player().PlayState == MediaPluginState.Playing);
		}

		[Fact]
		public void Job30_AGamerSigningOutDuringPlaybackLeavesThePlayer()
		{
			// Guest is stored as already notified, so no sharing notice appears for them.
			AppStart.Store("Guest", "{\"GamerTag\":\"Guest\",\"PromptedUserForUsageData\":true,\"NotifiedPresenceSharing\":true}");
			var gamer = StartAtHome(Stored, "Guest");
			var guest = Gamer.SignedInGamers.Single(g => g.Gamertag == "Guest");
			guest.Privileges.AllowPremiumVideo = true;
			// Thirty seconds keeps the item playing long enough for the sign-out to happen
			// mid-play.
			SMFPlayer.StandInDuration = TimeSpan.FromSeconds(30);
			OpenProgram("trailer", "v-halo4-trailer");
			PlayFromOverview();
			Until(() => Player().PlayState == MediaPluginState.Playing);
			// When Guest signs out during playback, the player closes back to the pivot.
			SignedInGamer.SignOut(guest);
			Until(() => AppStart.Page is ProgramPivotView);
		}

		[Fact]
		public void Job31_ProgressIsStoredOnStopAndOnEndAndShownOnTheOverview()
		{
			var gamer = StartAtHome();
			gamer.Privileges.AllowPremiumVideo = true;
			SMFPlayer.StandInDuration = TimeSpan.FromSeconds(30);
			OpenProgram("trailer", "v-halo4-trailer");
			PlayFromOverview();
			// Waiting for at least one second of thirty gives a small stored progress: 1/30 is
			// about 0.033, inside (0, 0.1).
			Until(() => Player().PlaybackPosition >= TimeSpan.FromSeconds(1));
			PressBackOnPlayer();
			Until(() =>
			{
				var overview = Vm<ProgramOverviewView, ProgramOverviewViewModel>();
				return AppStart.Page is ProgramPivotView && overview.CurrentVisualStateName == "InProgressState" && overview.PlaybackProgress > 0 && overview.PlaybackProgress < 0.1;
			});

			// The second play resumes from the stored point, at least one second in, and runs to
			// the end of a two-second item. That stores progress 1 and EndedState.
			SMFPlayer.StandInDuration = TimeSpan.FromSeconds(2);
			PlayFromOverview();
			Host.OnUi(() => Assert.True(((PlayerViewModel)AppStart.Page.ViewModel).PlaylistItems.Single().StartPosition >= TimeSpan.FromSeconds(1)));
			Until(() =>
			{
				var overview = Vm<ProgramOverviewView, ProgramOverviewViewModel>();
				return AppStart.Page is ProgramPivotView && overview.CurrentVisualStateName == "EndedState" && overview.PlaybackProgress == 1;
			});
		}

		[Fact]
		public void Job32_ParentalControlFiltersListsAndGatesPlaybackOnTheConsolesAnswer()
		{
			var gamer = StartAtHome();
			gamer.Privileges.AllowPremiumVideo = true;

			// Over the limit of 5: the review (age 17), e-hd-3 and e-hd-1 (ages 18 and 17).
			ContentRating.RatingLimit = 5;
			// With the console answering no, Play opens the player and then returns to the pivot.
			// The last two pages are PlayerView then ProgramPivotView. Answering yes lets the same
			// item play.
			ContentRating.ConfirmationAnswer = false;
			OpenProgram("review", "v-halo4-review");
			Play();
			Until(() => Visited("PlayerView", "ProgramPivotView"));
			ContentRating.ConfirmationAnswer = true;
			PlayFromOverview();
			Until(() => Player().PlayState == MediaPluginState.Playing);
			PressBackOnPlayer();
			// The first B leaves the player and this one leaves the pivot for Home.
			Press(GamePadButton.B);
			Until(() => AppStart.Page is HomeView);

			// With the limit still 5 and no unsafe programming, the episode list keeps only
			// e-hd-2.
			gamer.Privileges.AllowUnsafeProgramming = false;
			OpenSeries("Halo Diaries");
			Until(() => Vm<SeriesEpisodesView, SeriesEpisodesViewModel>().EpisodeItemViewModels.Cast<EpisodeItemViewModel>().Select(t => t.EpisodeModel.Id).SequenceEqual(new[] { "e-hd-2" }));
		}

		#endregion

		#region 33-35 presence, sharing, analytics

		[Fact]
		public void Job33_PresenceIsBroadcastAndTheSharingNoticeShownOncePerGamer()
		{
			// These settings lack NotifiedPresenceSharing, so the first play shows the sharing
			// notice and stores the flag.
			var gamer = StartAtHome("{\"GamerTag\":\"Tester\",\"PromptedUserForUsageData\":true}");
			Until(() => gamer.Presence.PresenceModeString == "UsageMode" && (string)gamer.Presence.Properties["PRESENCESTATUS"] == "Browsing videos");
			gamer.Privileges.AllowPremiumVideo = true;
			SMFPlayer.StandInDuration = TimeSpan.FromSeconds(30);
			// Baselines for sharing requests and for notices naming Tester.
			int asked = VideoSharing.Requests.Count, notices = Notices();
			OpenProgram("trailer", "v-halo4-trailer");
			PlayFromOverview();
			Until(() => (string)gamer.Presence.Properties["PRESENCESTATUS"] == "Watching E3 Trailer" && Notices() == notices + 1);
			Assert.Equal("Tester", VideoSharing.Requests[asked]);
			// The file is read raw to see the flag written as JSON.
			Until(() => File.ReadAllText(Path.Combine(StorageDevice.RootFolder, "MIVEVEXDataContainer", "Tester.dat")).Contains("\"NotifiedPresenceSharing\":true"));

			PressBackOnPlayer();
			PlayFromOverview();
			// The second play asks about sharing again, bringing the total to two more, but the
			// stored flag stops a second notice.
			Until(() => VideoSharing.Requests.Count == asked + 2);
			// Pending UI work is drained first, so a late second notice would be counted before
			// the assert.
			System.Windows.Deployment.Current.Dispatcher.WaitUntilIdle(TimeSpan.FromSeconds(5));
			Assert.Equal(notices + 1, Notices());
		}

		[Fact]
		public void Job34_SharePostsTheProgramLinkAndAMissingPrivilegeShowsAMessage()
		{
			AppStart.Store("Guest", "{\"GamerTag\":\"Guest\",\"PromptedUserForUsageData\":true,\"NotifiedPresenceSharing\":true}");
			StartAtHome(Stored, "Guest");
			// Guest loses social network access while Tester keeps it.
			Gamer.SignedInGamers.Single(g => g.Gamertag == "Guest").Privileges.AllowSocialNetworkAccess = false;
			int posts = SocialNetworkLinkPost.Posts.Count, boxes = MessageBox.Shown.Count;
			OpenProgram("trailer", "v-halo4-trailer");
			Until(() => Vm<ProgramOverviewView, ProgramOverviewViewModel>().Program != null);

			// Player one's controller presses the overview's share button.
			AppStart.PressButton(() => VisualTreeQueryHelper.FindChildrenOfType<Button>(AppStart.Page).FirstOrDefault(b => b.Name == "Broadcast"));
			Until(() => SocialNetworkLinkPost.Posts.Count == posts + 1);
			var post = SocialNetworkLinkPost.Posts.Last();
			Assert.Equal("Halo 4 E3 Trailer", post.Title);
			Assert.Equal("E3 Trailer", post.PictureCaption);
			Assert.EndsWith("/watch/v-halo4-trailer", post.TitleUri.AbsoluteUri);
			Assert.Equal("Tester", post.PostedBy.Gamertag);

			// The same share, run with a gamepad input built as UserInformation(0, 1), shows
			// "Sharing is off" and posts nothing new.
			Host.OnUi(() => Vm<ProgramOverviewView, ProgramOverviewViewModel>().ShareCommand.Execute(new InputModalityRoutedEventArgs(InputModality.Gamepad, new UserInformation(0, 1))));
			Until(() => MessageBox.Shown.Skip(boxes).Any(b => b.Title == "Sharing is off"));
			Assert.Equal(posts + 1, SocialNetworkLinkPost.Posts.Count);

			// A program with no description is posted without one.
			Host.OnUi(() => IoC.Get<ISocialNetworkPostInvoker>().PostToFacebook(new ProgramModel { Title = "Untitled", Link = post.TitleUri, Thumbnail = post.PictureUri }, new InputModalityRoutedEventArgs(InputModality.Gamepad, new UserInformation(0, 0))));
			Until(() => SocialNetworkLinkPost.Posts.Count == posts + 2);
			Assert.Null(SocialNetworkLinkPost.Posts.Last().PictureDescription);
		}

		[Fact]
		public void Job35_PlaybackLogsStartEndAndCompleteEvents()
		{
			var gamer = StartAtHome();
			gamer.Privileges.AllowPremiumVideo = true;
			int logged = WebAnalyticsService.Current.LoggedEvents.Length;
			OpenProgram("trailer", "v-halo4-trailer");
			PlayFromOverview();
			Until(() => AppStart.Page is ProgramPivotView);
			// Events for this program, formatted as Name:Value. The expected order runs from the
			// view through player, start, end and complete, then a second view on return.
			var names = WebAnalyticsService.Current.LoggedEvents.Skip(logged).Where(e => e.ActionValue == "v-halo4-trailer").Select(e => e.Name + ":" + e.Value).ToList();
			Assert.Equal(new[] { "Video View:", "Video Player:Xbox v1:", "Video Start:1", "Video End:1", "Video Complete:1", "Video View:" }, names);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Waits for the condition; failing, tells what the screen shows.
		/// </summary>
		private static void Until(Func<bool> condition)
		{
			if (!AppStart.WaitFor(condition))
			{
				string screen = null;
				// Describe and visited are read on the UI thread, where the Navigated handler
				// writes.
				Host.OnUi(() => screen = Host.Describe() + " visited: " + string.Join(" > ", visited));
				Assert.Fail(screen);
			}
		}

		/// <summary>
		/// Starts the app with Tester's stored settings (and any other gamers) and waits for Home with
		/// its lists filled; returns Tester.
		/// </summary>
		private static SignedInGamer StartAtHome(string settings = Stored, params string[] others)
		{
			AppStart.Store("Tester", settings);
			// Tester is always first, then any other gamertags given.
			var app = AppStart.Start(null, new[] { "Tester" }.Concat(others).ToArray());
			visited = new List<string>();
			// Records page names for Visited and for Until's failure report.
			Host.OnUi(() => ((Frame)app.RootVisual).Navigated += (sender, e) => visited.Add(e.Content.GetType().Name));
			Until(() => AppStart.Page is HomeView && Programs("trailer").ProgramItemViewModels.Any()
				&& Programs("review").ProgramItemViewModels.Any() && Programs("guide").ProgramItemViewModels.Any()
				&& Vm<SeriesView, SeriesViewModel>().SeriesItemViewModels.Any());
			return Gamer.SignedInGamers.Single(g => g.Gamertag == "Tester");
		}

		/// <summary>
		/// Whether the last pages navigated to are these; read it on the UI thread.
		/// </summary>
		private static bool Visited(params string[] pages)
		{
			// Compares the tail of the trail. For example, [HomeView, ProgramPivotView, HomeView]
			// against (ProgramPivotView, HomeView) skips one and matches. The length check makes a
			// shorter trail fail.
			return visited.Count >= pages.Length && visited.Skip(visited.Count - pages.Length).SequenceEqual(pages);
		}

		private static TViewModel Vm<TView, TViewModel>() where TView : CoreView where TViewModel : CoreViewModel
		{
			// Unlike the waiting ViewModel in the browsing tests, this reads at once. It is called
			// inside Until or OnUi.
			return (TViewModel)VisualTreeQueryHelper.FindChildrenOfType<TView>(AppStart.Page).Single().ViewModel;
		}

		private static ProgramsViewModel Programs(string category)
		{
			// Each category list's view model Data holds its category name, such as "trailer",
			// "review" or "guide".
			return VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page).Select(v => (ProgramsViewModel)v.ViewModel).Single(vm => (string)vm.Data == category);
		}

		private static SMFPlayer Player()
		{
			return VisualTreeQueryHelper.FindChildrenOfType<SMFPlayer>(AppStart.Page).Single();
		}

		private static int Tabs()
		{
			// The pivot is found by the name "pivot"; its item count is the number of tabs.
			return ((Pivot)AppStart.Page.FindName("pivot")).Items.Count;
		}

		private static int Notices()
		{
			// Counts only sharing notices whose text names Tester.
			return MessageBox.Shown.Count(b => b.Title == "Sharing what you watch" && b.Text.Contains("Tester"));
		}

		/// <summary>
		/// Runs the command a press on the Home tile of this video runs.
		/// </summary>
		private static void OpenProgram(string category, string id, bool waitForPivot = true)
		{
			// Pass false when the pivot is expected to back out straight away, so no wait for it
			// is made.
			Host.OnUi(() => Programs(category).ProgramItemViewModels.Cast<ProgramItemViewModel>().Single(t => t.ProgramModel.Id == id).NavigateToProgramInfoCommand.Execute(null));
			if (waitForPivot)
			{
				Until(() => AppStart.Page is ProgramPivotView);
			}
		}

		private static void OpenSeries(string title)
		{
			Host.OnUi(() => Vm<SeriesView, SeriesViewModel>().SeriesItemViewModels.Cast<SeriesItemViewModel>().Single(t => t.SeriesModel.Title == title).NavigateToSeriesOverviewCommand.Execute(null));
			Until(() => AppStart.Page is SeriesPivotView);
		}

		/// <summary>
		/// Presses Play on the program overview once it has its program.
		/// </summary>
		private static void Play()
		{
			// Play waits for the overview's program but not for the player, because failure,
			// up-sell or a refused rating may keep it from opening.
			Until(() => AppStart.Page is ProgramPivotView && Vm<ProgramOverviewView, ProgramOverviewViewModel>().Program != null);
			Host.OnUi(() => Vm<ProgramOverviewView, ProgramOverviewViewModel>().PlayVideoCommand.Execute(null));
		}

		private static void PlayFromOverview()
		{
			Play();
			// For plays that must reach the player, this also waits until its playlist has an
			// item.
			Until(() => AppStart.Page is PlayerView && ((PlayerViewModel)AppStart.Page.ViewModel).PlaylistItems.Any());
		}

		private static void Press(GamePadButton button)
		{
			Host.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(button));
		}

		private static void PressBackOnPlayer()
		{
			// B is raised on the player control itself, not on the page.
			Host.OnUi(() => Player().RaiseGamePadButtonDown(GamePadButton.B));
		}

		#endregion
	}
}
