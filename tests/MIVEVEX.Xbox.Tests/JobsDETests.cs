/*
 * End-to-end tests that start the app through AppStart, wait for the Home page or a deep-linked
 * page, then drive it with gamepad presses, UI-thread command calls, sensor and voice events and
 * messenger sends. They assert on the current page, its view model's visual state and a few
 * counters. StartHome returns the test object so Embedded can reach a view model nested in Home's
 * visual tree, and Page reads the current page's view model. Each asynchronous check goes through
 * AppStart.WaitFor, whose result is asserted true, and commands run through XboxHost.Program.OnUi
 * so they execute on the UI thread.
 */
namespace MIVEVEX.Xbox.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;

	using GalaSoft.MvvmLight.Messaging;

	using Microsoft.Xbox.Controls;
	using Microsoft.Xbox.Input;
	using Microsoft.Xna.Framework.Audio;
	using Microsoft.Xna.Framework.GamerServices;

	using MIVEVEX.Xbox.Common.Exceptions;
	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.Services.Messages;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.ConfirmExit;
	using MIVEVEX.Xbox.UI.DeepLinkPlaylist;
	using MIVEVEX.Xbox.UI.ErrorPrompt;
	using MIVEVEX.Xbox.UI.Home;
	using MIVEVEX.Xbox.UI.Live;
	using MIVEVEX.Xbox.UI.OptionSelector;
	using MIVEVEX.Xbox.UI.PlaybackSettings;
	using MIVEVEX.Xbox.UI.Player;
	using MIVEVEX.Xbox.UI.ProgramPivot;
	using MIVEVEX.Xbox.UI.Search;
	using MIVEVEX.Xbox.UI.Series;
	using MIVEVEX.Xbox.UI.SeriesPivot;
	using MIVEVEX.Xbox.UI.SharedItemViews.Series;
	using MIVEVEX.Xbox.UI.VodSettings;

	using Xunit;

	/// <summary>
	/// Jobs 36-45: settings tab, closed captions, navigation, back and exit, error prompt, deep links,
	/// legend and gamepad, sounds, voice commands and the featured pre-cache, from the app as the host
	/// starts it.
	/// </summary>
	public class JobsDETests
	{
		#region Job 36-37: settings

		[Fact]
		public void SettingsTabTunerFollowsTheSensorAndOpensTheGuide()
		{
			// The settings tab is found inside Home's tree, and with no sensor connected its tuner
			// button starts in the disabled state.
			var settings = StartHome().Embedded<VodSettingsView, VodSettingsViewModel>();
			Assert.True(AppStart.WaitFor(() => settings.CurrentVisualStateName == "TunerButtonDisabled"));
			try
			{
				// The test sets both Kinect modality with a user and a connected device before it
				// expects the enabled state.
				Kinect.SetInputModality(Microsoft.Xbox.Input.InputModality.Kinect, new UserInformation(7, 0));
				Kinect.SetDeviceStatus(KinectDeviceStatus.Connected);
				Assert.True(AppStart.WaitFor(() => settings.CurrentVisualStateName == "TunerButtonEnabled"));

				// The counters are captured first so the wait checks for exactly one more of each
				// dialog, not absolute counts that earlier tests may already have raised.
				int shown = NuiGuide.ControllerRequiredShownCount, troubleshooting = NuiGuide.TroubleshootingShownCount;
				XboxHost.Program.OnUi(() => settings.StartNuiTuner.Execute(null));
				Assert.True(AppStart.WaitFor(() => NuiGuide.ControllerRequiredShownCount == shown + 1 && NuiGuide.TroubleshootingShownCount == troubleshooting + 1));

				// A disconnect must both switch the visual state back and make the command refuse
				// to run.
				Kinect.SetDeviceStatus(KinectDeviceStatus.NotConnected);
				Assert.True(AppStart.WaitFor(() => settings.CurrentVisualStateName == "TunerButtonDisabled" && !settings.StartNuiTuner.CanExecute(null)));
			}
			finally
			{
				// The finally block restores gamepad modality and a disconnected sensor even when
				// an assertion fails, because later tests share this host state.
				Kinect.SetDeviceStatus(KinectDeviceStatus.NotConnected);
				Kinect.SetInputModality(Microsoft.Xbox.Input.InputModality.Gamepad, null);
			}
		}

		[Fact]
		public void ClosedCaptionLanguagePickedIsShownStoredAndReadByThePlayer()
		{
			var settings = StartHome().Embedded<VodSettingsView, VodSettingsViewModel>();
			XboxHost.Program.OnUi(() => settings.DisplayPlaybackSettingsCommand.Execute(null));
			// A fresh settings page shows captions as Off before any choice is made.
			Assert.True(AppStart.WaitFor(() => Page<PlaybackSettingsViewModel>().ClosedCaptionLanguage == "Off"));

			XboxHost.Program.OnUi(() => Page<PlaybackSettingsViewModel>().DisplayLanguageOptionsCommand.Execute(null));
			OptionSelectorViewModel options = null;
			// The assignment inside the lambda keeps the latest selector view model, so the title
			// and the two offered items, Off and en-US, are checked on the same instance.
			Assert.True(AppStart.WaitFor(() => (options = Page<OptionSelectorViewModel>()).CurrentVisualStateName == "TwoOptionsState"
				&& options.OptionTitle == "Closed captions" && options.OptionOneItem == "Off" && options.OptionTwoItem == "en-US"));

			// The second option, as the D-pad and A choose it; the page's button then shows it.
			AppStart.Press(GamePadButton.DPadDown);
			AppStart.Press(GamePadButton.A);
			// The choice must reach both the settings view model and the content of the only
			// Button on that page.
			Assert.True(AppStart.WaitFor(() => Page<PlaybackSettingsViewModel>().ClosedCaptionLanguage == "en-US"
				&& (string)VisualTreeQueryHelper.FindChildrenOfType<System.Windows.Controls.Button>(AppStart.Page).Single().Content == "en-US"));
			// The player view model, resolved from IoC, reads the same language, so the choice is
			// stored beyond the settings page.
			Assert.Equal("en-US", IoC.Get<PlayerViewModel>().ClosedCaptionManifestLanguage);
		}

		#endregion

		#region Job 38-40: navigation, back and exit, error prompt

		[Fact]
		public void TilePressHandsItsSeriesToTheSeriesPage()
		{
			var series = StartHome().Embedded<SeriesView, SeriesViewModel>();
			SeriesItemViewModel tile = null;
			// The tile is kept so its SeriesModel can be compared after navigation.
			Assert.True(AppStart.WaitFor(() => (tile = series.SeriesItemViewModels.OfType<SeriesItemViewModel>().First()) != null));

			XboxHost.Program.OnUi(() => tile.NavigateToSeriesOverviewCommand.Execute(null));
			// ReferenceEquals requires the series page to hold the very instance the tile had.
			Assert.True(AppStart.WaitFor(() => ReferenceEquals(Page<SeriesPivotViewModel>().SeriesModel, tile.SeriesModel)));
		}

		[Fact]
		public void BackOnHomeAsksToConfirmExitCancelReturnsAndConfirmExits()
		{
			// The App is captured up front so IsShutDown can still be read once the app has shut
			// down.
			var app = StartHome().App;
			AppStart.Press(GamePadButton.B);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is ConfirmExitView));
			// Cancel returns to Home, and the second B press shows that the confirmation can be
			// raised again.
			XboxHost.Program.OnUi(() => Page<ConfirmExitViewModel>().CancelCommand.Execute(null));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));

			AppStart.Press(GamePadButton.B);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is ConfirmExitView));
			XboxHost.Program.OnUi(() => Page<ConfirmExitViewModel>().ContinueCommand.Execute(null));
			Assert.True(AppStart.WaitFor(() => app.IsShutDown));
		}

		[Fact]
		public void ErrorPromptOffersRetryGoHomeOrExitAsTheErrorDataSays()
		{
			StartHome();
			// Each ErrorOptions value maps to a prompt state: RetryOrExitApplication to
			// BackOrExit, ApplicationHomeOrExitApplication to GoHomeOrExit, ExitApplication to
			// ExitOnly; Retry and GoHome both lead back to Home.
			ShowError(ErrorOptions.RetryOrExitApplication, "BackOrExit");
			XboxHost.Program.OnUi(() => Page<ErrorPromptViewModel>().RetryCommand.Execute(null));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));

			ShowError(ErrorOptions.ApplicationHomeOrExitApplication, "GoHomeOrExit");
			XboxHost.Program.OnUi(() => Page<ErrorPromptViewModel>().GoHomeCommand.Execute(null));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));

			ShowError(ErrorOptions.ExitApplication, "ExitOnly");
			// With only exit offered, B leads to the exit confirmation instead of Home.
			AppStart.Press(GamePadButton.B);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is ConfirmExitView));
		}

		#endregion

		#region Job 41: deep links

		/// <summary>
		/// Both launch strings name content the app cannot play or find, and each must end on the
		/// prompt titled Video not found in its ExitOnly state.
		/// </summary>
		[Theory]
		[InlineData("VIDEO/v-unplayable")]
		[InlineData("SHOW/s-unknown")]
		public void DeepLinkToAnUnplayableVideoOrUnknownShowEndsOnTheDeepLinkErrorPage(string launchData)
		{
			StartStored(launchData);
			Assert.True(AppStart.WaitFor(() => Page<ErrorPromptViewModel>().ErrorTitle == "Video not found"
				&& Page<ErrorPromptViewModel>().CurrentVisualStateName == "ExitOnly"));
		}

		#endregion

		#region Job 43-44: sounds, voice (job 42: StartTests)

		[Fact]
		public void BackPressPlaysTheBackSound()
		{
			StartHome();
			AppStart.Press(GamePadButton.Y);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SearchView));
			// The count is read after reaching Search, so only the sound of the following B press
			// is counted and exactly one more play is expected.
			int played = SoundEffect.PlayCount;
			AppStart.Press(GamePadButton.B);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			Assert.Equal(played + 1, SoundEffect.PlayCount);
		}

		[Fact]
		public void VoiceCommandsGoToSearchHomeAndBack()
		{
			StartHome();
			// A reloaded frame sends its loaded message again; a spoken back still goes back once.
			XboxHost.Program.OnUi(() => Messenger.Default.Send(new XboxApplicationFrameLoadedMessage()));

			// Recognize reports whether the phrase matched, and the page change is checked
			// separately.
			Assert.True(VuiBar.Current.Recognize("Search"));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SearchView));
			Assert.True(VuiBar.Current.Recognize("Go home"));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			Assert.True(VuiBar.Current.Recognize("Search"));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SearchView));
			Assert.True(VuiBar.Current.Recognize(VuiCommands.GoBack.SemanticValue));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			// Letting the dispatcher go idle gives any second back handler, registered by the
			// repeated loaded message, its chance to run, so the final check fails if back were
			// handled twice.
			Deployment.Current.Dispatcher.WaitUntilIdle(TimeSpan.FromSeconds(5));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
		}

		#endregion

		#region Job 45: pre-cache

		[Fact]
		public void FeaturedVideosAreFetchedAfterTheFirstAuthentication()
		{
			// The deep link ends on the error page, so no page asks for the featured list itself.
			var requested = new List<string>();
			// The listener records the url.full tag of each stopped System.Net.Http activity; the
			// list is locked because activities may stop on threads other than the test's.
			using (var listener = new ActivityListener
			{
				ShouldListenTo = source => source.Name == "System.Net.Http",
				Sample = (ref ActivityCreationOptions<ActivityContext> options) => ActivitySamplingResult.AllData,
				ActivityStopped = activity => { lock (requested) { requested.Add(Convert.ToString(activity.GetTagItem("url.full"))); } }
			})
			{
				// The listener is added before the app starts so the first request is not missed.
				ActivitySource.AddActivityListener(listener);
				StartStored("SHOW/s-unknown");
				Assert.True(AppStart.WaitFor(() => AppStart.Page is ErrorPromptView));
				// Exactly one featured playlist request is expected, made without any page asking
				// for it.
				Assert.True(AppStart.WaitFor(() => { lock (requested) { return requested.Count(u => u.Contains("/v1/playlists/featured")) == 1; } }));
			}
		}

		#endregion

		#region Helpers

		private App App
		{
			get { return (App)Application.Current; }
		}

		private XboxApplicationFrame Frame
		{
			get { return (XboxApplicationFrame)Application.Current.RootVisual; }
		}

		private static void StartStored(string launchData)
		{
			// A profile named Tester is stored with the StartTests.Settled state and the app is
			// started signed in as it; null launch data gives a plain start.
			AppStart.Store("Tester", StartTests.Settled);
			AppStart.Start(launchData, "Tester");
		}

		private JobsDETests StartHome()
		{
			StartStored(null);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			// Returning this lets a test chain Embedded or App onto the start.
			return this;
		}

		private TViewModel Embedded<TView, TViewModel>() where TView : CoreView where TViewModel : CoreViewModel
		{
			TViewModel viewModel = null;
			// Single requires exactly one view of the type in the page's tree, and the as-cast
			// yields null until its ViewModel has the expected type, which keeps the wait going.
			Assert.True(AppStart.WaitFor(() => (viewModel = VisualTreeQueryHelper.FindChildrenOfType<TView>(AppStart.Page).Single().ViewModel as TViewModel) != null));
			return viewModel;
		}

		/// <summary>
		/// The current page's view model; throws (not yet, in WaitFor) while another page is shown.
		/// </summary>
		private static TViewModel Page<TViewModel>() where TViewModel : CoreViewModel
		{
			// The cast throws when another page's view model is current.
			return (TViewModel)AppStart.Page.ViewModel;
		}

		private static void ShowError(ErrorOptions options, string state)
		{
			// Error data with a fixed title and message and the given options is sent on the UI
			// thread, and the wait confirms the prompt reached the expected state.
			XboxHost.Program.OnUi(() => Messenger.Default.Send(new NavigateToErrorMessage(new ErrorData { Title = "t", Message = "m", ErrorOptionsProvided = options })));
			Assert.True(AppStart.WaitFor(() => Page<ErrorPromptViewModel>().CurrentVisualStateName == state));
		}
		#endregion
	}
}
