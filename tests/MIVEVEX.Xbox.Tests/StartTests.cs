namespace MIVEVEX.Xbox.Tests
{
	using System.Linq;

	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.Home;
	using MIVEVEX.Xbox.UI.Featured;
	using MIVEVEX.Xbox.UI.Programs;
	using MIVEVEX.Xbox.UI.Series;

	using Xunit;

	/// <summary>
	/// The start: the app as the host starts it reaches Home and fills its lists from the server.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void SignedInGamerReachesHomeWithTheServersLists()
		{
			AppStart.Store("Tester", "{\"GamerTag\":\"Tester\",\"PromptedUserForUsageData\":true,\"NotifiedPresenceSharing\":true}");
			AppStart.Start(null, "Tester");

			Assert.True(AppStart.WaitFor(() =>
				AppStart.Page is HomeView
				&& VisualTreeQueryHelper.FindChildrenOfType<ProgramsView>(AppStart.Page).All(v => ((ProgramsViewModel)v.ViewModel).ProgramItemViewModels.Count() > 0)
				&& ((SeriesViewModel)VisualTreeQueryHelper.FindChildrenOfType<SeriesView>(AppStart.Page).Single().ViewModel).SeriesItemViewModels.Count() == 3
				&& ((FeaturedVideosViewModel)VisualTreeQueryHelper.FindChildrenOfType<FeaturedVideosView>(AppStart.Page).Single().ViewModel).RotatorContent.Count() > 0));
		}
	}
}
