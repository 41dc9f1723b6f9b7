/*
 * Tests of services resolved from the IoC kernel after AppStart.Join: parental control against a
 * signed-in gamer's rating limit and privileges, social link URIs built from titles, and launch
 * data that either opens a deep-linked page or falls back to Home. The assembly attribute disables
 * parallel runs across all test classes.
 */
using Xunit;

// The tests share the console stand-in, the messenger and the IoC kernel, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MIVEVEX.Xbox.Tests
{
	using System.Collections.Generic;
	using System.Windows.Input;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.GamerServices;

	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services;
	using MIVEVEX.Xbox.Services.DeepLinking;
	using MIVEVEX.Xbox.Services.ParentalControl;
	using MIVEVEX.Xbox.UI.Home;

	public class ServicesTests
	{
		[Fact]
		public void ParentalControlReportsAndFiltersEachFilterType()
		{
			AppStart.Join();
			// The gamer is signed in on player three and the limit is set to 12, so a rating of 12
			// sits at the limit and 18 is above it.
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
				// A negative rating, here -1, is also reported as None.
				Assert.Equal(ContentRatingFilterType.None, service.CheckContentAccessibility(new ProgramModel { ParentalRating = -1 }));
				// While unsafe programming is allowed, the program rated 18 is flagged but
				// FilterRestricted still returns both programs.
				Assert.Equal(ContentRatingFilterType.Obfuscated, service.CheckContentAccessibility(mature));
				Assert.Equal(programs, service.FilterRestricted(programs));

				// Revoking the privilege turns the same program into Filtered and drops it from
				// the list; a series with no rating is kept.
				gamer.Privileges.AllowUnsafeProgramming = false;
				Assert.Equal(ContentRatingFilterType.Filtered, service.CheckContentAccessibility(mature));
				Assert.Equal(new[] { allowed }, service.FilterRestricted(programs));
				Assert.Equal(new MediaContentModel[] { series }, service.FilterRestricted(new List<MediaContentModel> { series, mature }));
			}
			finally
			{
				// Resetting the limit to int.MaxValue and signing out leaves no restriction for
				// later tests.
				ContentRating.RatingLimit = int.MaxValue;
				SignedInGamer.SignOut(gamer);
			}
		}

		[Fact]
		public void SocialLinkQueryKeepsTheWholeTitle()
		{
			AppStart.Join();
			var links = IoC.Get<ISocialLinkProvider>();

			// The query encodes spaces as +, & as %26, # as %23 and + as %2B; the program title is
			// lower-cased while the live title keeps its case, and each uses a different search
			// path.
			Assert.Equal("http://www.bing.com/movies/search/overview?q=rock+%26+roll+%231", links.GetProgramUri(new ProgramModel { Title = "Rock & Roll #1" }).AbsoluteUri);
			Assert.Equal("http://www.bing.com/search?q=C%2B%2B+LIVE", links.GetLiveProgramUri(new LiveProgramModel { Title = "C++ Live" }).AbsoluteUri);
		}

		/// <summary>
		/// A deep link opens its page with the item it names, once the gamer is through sign-in; B on a
		/// deep-linked video's page cancels the deep link and goes Home.
		/// </summary>
		[Theory]
		[InlineData("LIVE", "LivePivotView", null)]
		[InlineData("VIDEO/v-halo4-trailer", "ProgramPivotView", "v-halo4-trailer")]
		[InlineData("show/ 4c54cde72db5b952e600000b", "SeriesPivotView", "4c54cde72db5b952e600000b")]
		[InlineData("PLAYLIST/guides", "DeepLinkPlaylistView", "Guides")]
		public void DeepLinkOpensThePageForEachKindOfLaunchData(string launchData, string page, string id)
		{
			AppStart.Store("Tester", StartTests.Settled);
			AppStart.Start(launchData, "Tester");

			// Data must be non-null exactly when an id is expected, so LIVE opens with no data.
			Assert.True(AppStart.WaitFor(() => AppStart.Page.GetType().Name == page && AppStart.Page.ViewModel.Data != null == (id != null)));
			object data = null;
			// Data is read on the UI thread.
			XboxHost.Program.OnUi(() => data = AppStart.Page.ViewModel.Data);
			var model = data as MediaContentModel;
			var playlist = data as object[];
			// The id is the model's Id or, for a playlist, the first array element; lower-case
			// playlist launch data still yields Guides, and lower-case show with a space still
			// resolves.
			Assert.Equal(id, model != null ? model.Id : playlist != null ? (string)playlist[0] : null);
			// Only a deep-linked video's page is checked for B cancelling the deep link.
			if (model is ProgramModel)
			{
				AppStart.Press(GamePadButton.B);
				Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
				Assert.False(IoC.Get<IDeepLinkLaunchService>().IsApplicationLaunchedDeepLinked);
			}
		}

		[Theory]
		[InlineData("MOVIE/1")]
		[InlineData("VIDEO/1/2")]
		public void BadLaunchDataGivesANormalStart(string launchData)
		{
			// MOVIE is not a handled kind and VIDEO with two ids has an extra part, so both must
			// give a plain start with the deep-link flag off.
			AppStart.Store("Tester", StartTests.Settled);
			AppStart.Start(launchData, "Tester");

			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			Assert.False(IoC.Get<IDeepLinkLaunchService>().IsApplicationLaunchedDeepLinked);
		}
	}
}
