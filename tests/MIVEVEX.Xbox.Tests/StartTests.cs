namespace MIVEVEX.Xbox.Tests
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;

	using Microsoft.Xbox.Controls;
	using Microsoft.Xna.Framework.GamerServices;

	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.Common.Resources;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.ConfirmExit;
	using MIVEVEX.Xbox.UI.Home;
	using MIVEVEX.Xbox.UI.Featured;
	using MIVEVEX.Xbox.UI.ProgramPivot;
	using MIVEVEX.Xbox.UI.Programs;
	using MIVEVEX.Xbox.UI.Search;
	using MIVEVEX.Xbox.UI.Series;
	using MIVEVEX.Xbox.UI.SharedItemViews.Program;
	using MIVEVEX.Xbox.UI.SignIn;

	using XboxHost;

	using Xunit;

	/// <summary>
	/// The start: the app as the host starts it reaches Home and fills its lists from the server;
	/// the controller's buttons then move between the pages.
	/// </summary>
	public class StartTests
	{
		/// <summary>
		/// The settings of a gamer past the first-run prompts.
		/// </summary>
		internal const string Settled = "{\"GamerTag\":\"Tester\",\"PromptedUserForUsageData\":true,\"NotifiedPresenceSharing\":true}";

		[Fact]
		public void SignedInGamerReachesHomeWithTheServersLists()
		{
			AppStart.Store("Tester", Settled);
			AppStart.Start(null, "Tester");

			Assert.True(AppStart.WaitFor(() =>
				AppStart.Page is HomeView
				&& VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page).All(v => ((ProgramsViewModel)v.ViewModel).ProgramItemViewModels.Count() > 0)
				&& ((SeriesViewModel)VisualTreeQueryHelper.FindChildrenOfType<SeriesView>(AppStart.Page).Single().ViewModel).SeriesItemViewModels.Count() == 3
				&& ((FeaturedVideosViewModel)VisualTreeQueryHelper.FindChildrenOfType<FeaturedVideosView>(AppStart.Page).Single().ViewModel).RotatorContent.Count() > 0));
		}

		/// <summary>
		/// With nobody signed in the app shows Sign-in, where B does nothing.
		/// </summary>
		[Fact]
		public void NobodySignedInReachesSignInWhereBDoesNothing()
		{
			AppStart.Start(null);
			CoreView signIn = null;
			Assert.True(AppStart.WaitFor(() => (signIn = AppStart.Page) is SignInView));
			AppStart.Press(GamePadButton.B);

			Assert.True(Deployment.Current.Dispatcher.WaitUntilIdle(TimeSpan.FromSeconds(10)));
			Assert.True(AppStart.WaitFor(() => AppStart.Page == signIn));
		}

		/// <summary>
		/// A program's page gets the program; its legend names B, X and Y; Y opens search, B goes back
		/// to the program with its data, X goes Home, and B on Home asks to confirm the exit.
		/// </summary>
		[Fact]
		public void ButtonsDoWhatTheLegendSaysAndBGoesBack()
		{
			AppStart.Store("Tester", Settled);
			var frame = (FrameworkElement)AppStart.Start(null, "Tester").RootVisual;
			ProgramItemViewModel item = null;
			Assert.True(AppStart.WaitFor(() => (item = (ProgramItemViewModel)((ProgramsViewModel)VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page).First().ViewModel).ProgramItemViewModels.First()) != null));

			Program.OnUi(() => item.NavigateToProgramInfoCommand.Execute(null));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is ProgramPivotView && AppStart.Page.ViewModel.Data == item.ProgramModel));
			Assert.Equal(new[] { "LegendBack", "LegendAppHome", "LegendSearch" }.Select(Localization.GetByLocalizationKey),
				new[] { Legend.GetBButtonText(frame), Legend.GetXButtonText(frame), Legend.GetYButtonText(frame) });

			AppStart.Press(GamePadButton.Y);
			// Y does nothing on the search page, so it shows no label there.
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SearchView && Legend.GetYButtonText(frame) == string.Empty));
			AppStart.Press(GamePadButton.B);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is ProgramPivotView && AppStart.Page.ViewModel.Data == item.ProgramModel));
			AppStart.Press(GamePadButton.X);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView && AppStart.Page.ViewModel.Data == null));
			Assert.Equal(Localization.GetByLocalizationKey("LegendExit"), Legend.GetBButtonText(frame));
			// The legend gives A no action: A that no button takes does nothing.
			Program.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(GamePadButton.A));
			Assert.True(Deployment.Current.Dispatcher.WaitUntilIdle(TimeSpan.FromSeconds(10)));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			AppStart.Press(GamePadButton.B);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is ConfirmExitView));
		}
	}
}
