/*
 * Runs the data providers against a local replacement server. TestServer starts that server the
 * first time Origin is read and points the static Settings addresses at it. Each DataTests
 * instance then builds the app's container through AppStart.Join and resolves the providers it
 * needs. The providers answer through callbacks; Wait turns each call into a blocking result with
 * a 10 second limit, and Ids turns a result into an ordered, comma-joined id string for
 * comparison. Tests that change static Settings values put the old ones back in finally blocks,
 * because later tests share them.
 */
namespace MIVEVEX.Xbox.Tests
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using System.Threading.Tasks;

	using GalaSoft.MvvmLight.Messaging;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.GamerServices;
	using Microsoft.Xna.Framework.Storage;

	using MIVEVEX.Data.Models;
	using MIVEVEX.Xbox.Common;
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.Common.Resources;
	using MIVEVEX.Xbox.Common.Serialization;
	using MIVEVEX.Xbox.Data.Models;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services;
	using MIVEVEX.Xbox.Services.Messages;
	using MIVEVEX.Xbox.UI;

	using Xunit;

	/// <summary>
	/// The replacement server, started once per test run on a free loopback port, with the
	/// Settings addresses pointed at it before anything builds a request.
	/// </summary>
	internal static class TestServer
	{
		private static readonly Lazy<string> origin = new Lazy<string>(() =>
			{
				var url = "http://127.0.0.1:" + FreePort();
				VideoApi.VideoApiServer.Start(url);
				Settings.VideoApiBaseUrl = url + "/v1/";
				Settings.GameApiBaseUrl = url + "/legacy/v1/";
				return url;
			});

		public static string Origin
		{
			get { return origin.Value; }
		}

		/// <summary>
		/// Binding to port 0 lets the system choose an unused port. The listener is stopped
		/// straight away, so the port can be handed on. The unreachable-address test uses it to get
		/// an address where nothing listens.
		/// </summary>
		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}

	public class DataTests
	{
		/// <summary>
		/// Field initializers run before the constructor, so the server is up and the addresses are
		/// set before Join builds the container. The value also builds the expected absolute URLs.
		/// </summary>
		private readonly string origin = TestServer.Origin;

		private readonly IVideosDataProvider videos;

		private readonly IEpisodeDataProvider episodes;

		/// <summary>
		/// xUnit makes a new instance for every test, so each test gets a freshly joined container
		/// and freshly resolved providers.
		/// </summary>
		public DataTests()
		{
			AppStart.Join();
			this.videos = IoC.Get<IVideosDataProvider>();
			this.episodes = IoC.Get<IEpisodeDataProvider>();
		}

		#region Video lists

		[Fact]
		public void Playlists_GiveTheirPlayableVideos_WithoutAssetlessOrUnplayableOnes()
		{
			var featured = Wait<List<MediaContentModel>>(this.videos.GetFeaturedVideos);
			Assert.Equal("v-halo4-trailer,e-hd-2,v-fable-preview,v-hls-clip", Ids(featured));
			Assert.IsType<EpisodeModel>(featured[1]);
			// Asset URLs come back absolute, built on the server's origin.
			Assert.Equal(this.origin + "/media/v-halo4-trailer_1500.mp4", ((ProgramModel)featured[0]).Video.AbsoluteUri);

			// "v-no-assets" and "v-unplayable" are in the playlist.
			Assert.Equal(
				"v-halo4-trailer,e-hd-2,v-fable-preview,v-gears-guide,v-hls-clip,e-hd-3,v-halo4-review,v-mass-guide,e-dd-1,e-hd-1",
				Ids(Wait<List<MediaContentModel>>(this.videos.GetMostPopularVideos)));
			Assert.Equal("v-halo4-review", Ids(Wait<List<MediaContentModel>>(c => this.videos.GetVideos("review", c))));
			Assert.Equal("v-gears-guide,v-mass-guide", Ids(Wait<List<MediaContentModel>>(c => this.videos.GetVideos("guide", c))));
			Assert.Equal("v-halo4-trailer,v-fable-preview,v-hls-clip", Ids(Wait<List<MediaContentModel>>(c => this.videos.GetVideos("trailer", c))));

			// This callback takes two arguments, the list and the playlist name. They are packed
			// into a Tuple so that Wait can carry a single value.
			var named = Wait<Tuple<List<MediaContentModel>, string>>(c => this.videos.GetPlaylistVideos("guides", (l, n) => c(Tuple.Create(l, n))));
			Assert.Equal("Guides", named.Item2);
			Assert.Equal("v-gears-guide,v-mass-guide", Ids(named.Item1));
		}

		[Fact]
		public void LiveLists_MapEveryVideoAsAProgram()
		{
			Assert.Equal("v-onnow", Ids(Wait<List<MediaContentModel>>(this.videos.GetLiveEvents)));

			var past = Wait<List<MediaContentModel>>(this.videos.GetPastLiveEvents);
			Assert.Equal("v-live-past-2,v-live-past-1", Ids(past));
			// The check compares exact types. In the upcoming list, "e-hd-2", which is an
			// EpisodeModel in the featured list, also comes back as a plain ProgramModel.
			Assert.All(past, p => Assert.Equal(typeof(ProgramModel), p.GetType()));

			// Upcoming events are read from the featured playlist.
			var upcoming = Wait<List<MediaContentModel>>(this.videos.GetUpcomingLiveEvents);
			Assert.Equal("v-halo4-trailer,e-hd-2,v-fable-preview,v-hls-clip", Ids(upcoming));
			Assert.All(upcoming, p => Assert.Equal(typeof(ProgramModel), p.GetType()));
		}

		[Fact]
		public void AVideoWithoutAssets_IsSkippedByLiveEpisodeAndPlaylistLists()
		{
			// "previews" holds "v-no-assets" between playable videos.
			var onNow = Settings.OnNowPlaylistId;
			var featured = Settings.FeaturedPlaylistId;
			// On-now and featured both point at the previews playlist for these two calls. The
			// finally block puts them back, because Settings is static and later tests read it.
			Settings.OnNowPlaylistId = Settings.FeaturedPlaylistId = Settings.PreviewsPlaylistId;
			try
			{
				Assert.Equal("v-halo4-trailer,v-fable-preview,v-hls-clip", Ids(Wait<List<MediaContentModel>>(this.videos.GetLiveEvents)));
				// The bookmark list follows the swapped playlist ids here as well and skips the
				// asset-less video in the same way.
				Assert.Equal("v-halo4-trailer,v-fable-preview,v-hls-clip", Ids(Wait<IEnumerable<MediaContentModel>>(IoC.Get<IBookmarkDataRepository>().GetBookmarkedContentForAllUsers)));
			}
			finally
			{
				Settings.OnNowPlaylistId = onNow;
				Settings.FeaturedPlaylistId = featured;
			}

			// A series whose Id is the playlist id "previews" lets the episode provider read that
			// playlist.
			var previews = new SeriesModel { Id = "previews", Title = "Previews" };
			Assert.Equal("v-halo4-trailer,v-fable-preview,v-hls-clip", Ids(Wait<List<EpisodeModel>>(c => this.episodes.GetEpisodes(previews, 0, c))));
			// The predicate picks the episode returned, here the last playable one.
			Assert.Equal("v-hls-clip", Wait<EpisodeModel>(c => this.episodes.GetMostRecentEpisode(previews, c, e => e.Id == "v-hls-clip")).Id);
		}

		[Fact]
		public void RelatedVideos_AndSingleVideos()
		{
			Assert.Equal("v-halo4-review,v-hls-clip,e-hd-2", Ids(Wait<List<MediaContentModel>>(c => this.videos.GetRelatedVideos("v-halo4-trailer", c))));

			var trailer = (ProgramModel)Wait<MediaContentModel>(c => this.videos.GetVideo("v-halo4-trailer", c));
			Assert.True(trailer.IsGame);
			Assert.Equal("12345", trailer.LegacyId);
			Assert.Equal("Halo Diaries", ((EpisodeModel)Wait<MediaContentModel>(c => this.videos.GetVideo("e-hd-2", c))).SeriesName);
			Assert.Null(Wait<MediaContentModel>(c => this.videos.GetVideo("v-unplayable", c)));

			// A video whose reply has no extra object is a program that is not live.
			var noExtra = new Video { Metadata = new Metadata(), Assets = new List<Asset> { new Asset { Url = trailer.Video } } };
			Assert.False(noExtra.ConvertToProgram().IsLive);
		}

		#endregion

		#region Series and episodes

		[Fact]
		public void Series_AndTheirEpisodes_ByIdAndByTitle()
		{
			Assert.Equal(
				"s-retro,4c54ce082db5b95aaa000020,4c54cde72db5b952e600000b",
				Ids(Wait<List<SeriesModel>>(this.videos.GetAllVideoSeries)));

			var devDiaries = Wait<SeriesModel>(c => this.videos.GetSeries("4c54cde72db5b952e600000b", c));
			Assert.Equal("Dev Diaries", devDiaries.Title);

			// "e-dd-2", the newest, is not playable.
			Assert.Equal("e-dd-1", Ids(Wait<List<EpisodeModel>>(c => this.episodes.GetEpisodes(devDiaries, 0, c))));
			// The predicate accepts any episode. "e-dd-1" is still the answer because the newer
			// "e-dd-2" is left out as unplayable.
			Assert.Equal("e-dd-1", Wait<EpisodeModel>(c => this.episodes.GetMostRecentEpisode(devDiaries, c, e => true)).Id);

			// Looking up by id and by title gives the same episodes in the same order. Only the
			// lookup by id fills PlaylistId, because only that series has an Id.
			var byId = Wait<List<EpisodeModel>>(c => this.episodes.GetEpisodes(new SeriesModel { Id = "4c54ce082db5b95aaa000020", Title = "Halo Diaries" }, 0, c));
			var byTitle = Wait<List<EpisodeModel>>(c => this.episodes.GetEpisodes(new SeriesModel { Title = "Halo Diaries" }, 0, c));
			Assert.Equal("e-hd-3,e-hd-2,e-hd-1", Ids(byId));
			Assert.Equal("e-hd-3,e-hd-2,e-hd-1", Ids(byTitle));
			Assert.Equal("4c54ce082db5b95aaa000020", byId[0].PlaylistId);
			Assert.Null(byTitle[0].PlaylistId);
		}

		#endregion

		#region Search and game record

		[Fact]
		public void Search_WithAndWithoutHits()
		{
			var search = IoC.Get<ISearchDataProvider>();
			// Search results mix programs and episodes: hits[3] is an EpisodeModel. A query with
			// no hits gives an empty list, not null.
			var hits = Wait<List<CoreModel>>(c => search.GetSearchResult("halo", c));
			Assert.Equal("v-halo4-trailer,v-halo4-review,v-hls-clip,e-hd-2", Ids(hits));
			Assert.IsType<EpisodeModel>(hits[3]);
			Assert.Empty(Wait<List<CoreModel>>(c => search.GetSearchResult("zzz", c)));
		}

		[Fact]
		public void GameRecord_IsReadFromItsRoot()
		{
			var game = Wait<GameModel>(c => IoC.Get<IReviewDataProvider>().GetReview("12345", c));
			Assert.Equal("343 Industries", game.DevelopedBy);
			Assert.Equal("Microsoft Studios", game.PublishedBy);
			Assert.Equal("Master Chief & Cortana return.", game.Description);
			Assert.Equal(9.5, game.EditorialRating);
			Assert.Equal("Shooter", game.Genre);
			Assert.Equal(this.origin + "/img/box-12345.jpg", game.Thumbnail.AbsoluteUri);

			// The widest of three box arts.
			Assert.Equal(this.origin + "/img/box-23456-large.jpg", Wait<GameModel>(c => IoC.Get<IReviewDataProvider>().GetReview("23456", c)).Thumbnail.AbsoluteUri);

			// Company and genre wrappers holding null leave their lists empty and the rest readable.
			var record = IoC.Get<ISerialization>().Deserialize<GamesRootModel>(
				"{\"games\":{\"game\":{\"developers\":{\"developer\":null},\"genres\":{\"genre\":null},\"publishers\":{\"publisher\":null},\"@name\":\"Halo 4\"}}}").GameWrapper.Game;
			Assert.Equal("Halo 4", record.Name);
			Assert.Null(record.Publisher);
		}

		#endregion

		#region User settings and errors

		[Fact]
		public void UserSettings_SurviveAWriteAndARead()
		{
			// A fresh temporary root means no settings file from an earlier test or run can be
			// read back.
			StorageDevice.RootFolder = Path.Combine(Path.GetTempPath(), "mivevex-data-tests-" + Guid.NewGuid().ToString("N"));
			var file = Path.Combine(StorageDevice.RootFolder, "MIVEVEXDataContainer", "DataTester.dat");
			// The signed-in gamer's tag matches the file name that is checked, "DataTester.dat".
			var gamer = SignedInGamer.SignIn("DataTester", PlayerIndex.Four, true);
			try
			{
				var writer = IoC.Get<IUserSettingsDataRepository>();
				((IAppService)writer).StartService();
				writer.SetNotifiedPresenceSharingForGamer("DataTester");
				// The write finishes in the background, so the file is polled for up to 10
				// seconds. FileHolds counts a file that is still locked as not yet written.
				Assert.True(SpinWait.SpinUntil(() => FileHolds(file, "\"NotifiedPresenceSharing\":true"), 10000));
				((IAppService)writer).StopService();

				// The container is initialized again, so the reader is resolved from a new
				// container rather than taken from the one that held the writer.
				IoC.Initialize(new AppModule());
				var reader = IoC.Get<IUserSettingsDataRepository>();
				var read = new ManualResetEventSlim();
				// The handler is attached before StartService, so an answer raised during the
				// start is not missed.
				reader.UserSettingsAvailable += (s, e) => read.Set();
				((IAppService)reader).StartService();
				Assert.True(read.Wait(10000));
				Assert.True(reader.GetNotifiedPresenceSharingForGamer("DataTester"));
				((IAppService)reader).StopService();
			}
			finally
			{
				SignedInGamer.SignOut(gamer);
			}
		}

		[Fact]
		public void AFailingRead_AnswersOnceAfterItsRetries()
		{
			StorageDevice.RootFolder = Path.Combine(Path.GetTempPath(), "mivevex-data-tests-" + Guid.NewGuid().ToString("N"));
			var file = Path.Combine(StorageDevice.RootFolder, "MIVEVEXDataContainer", "Busy.dat");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, "{}");
			var answers = 0;
			// FileShare.None keeps the file locked, so every read attempt fails while this block
			// runs.
			using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				IoC.Get<ILocalStorageProvider>().Read("Busy.dat", d => Interlocked.Increment(ref answers));
				// The first wait shows the callback comes even though the read fails. The second
				// shows no second answer arrives within a further second.
				Assert.True(SpinWait.SpinUntil(() => answers > 0, 10000));
				Assert.False(SpinWait.SpinUntil(() => answers > 1, 1000));
			}
		}

		[Fact]
		public void ARequestToAnUnreachableAddress_GoesToTheErrorPage()
		{
			var errorPage = new TaskCompletionSource<NavigateToErrorMessage>();
			Messenger.Default.Register<NavigateToErrorMessage>(this, m => errorPage.TrySetResult(m));
			var gameApi = Settings.GameApiBaseUrl;
			// This address has nothing listening, so the request fails to connect.
			Settings.GameApiBaseUrl = "http://127.0.0.1:" + TestServer.FreePort() + "/legacy/v1/";
			try
			{
				var called = false;
				IoC.Get<IReviewDataProvider>().GetReview("12345", g => called = true);
				Assert.True(errorPage.Task.Wait(10000));
				Assert.Equal(Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"), errorPage.Task.Result.Data.Title);
				// The failure goes to the error page message only; the caller's callback is never
				// invoked.
				Assert.False(called);
			}
			finally
			{
				Settings.GameApiBaseUrl = gameApi;
				// Messenger.Default is shared, so the handler is removed even when an assert
				// fails.
				Messenger.Default.Unregister<NavigateToErrorMessage>(this);
			}
		}

		#endregion

		/// <summary>
		/// Turns a callback API into a blocking call. TrySetResult keeps the first reply and
		/// ignores any later ones. If no reply comes within 10 seconds, the test fails.
		/// </summary>
		private static T Wait<T>(Action<Action<T>> request)
		{
			var reply = new TaskCompletionSource<T>();
			request(r => reply.TrySetResult(r));
			Assert.True(reply.Task.Wait(10000), "no reply within 10 s");
			return reply.Task.Result;
		}

		/// <summary>
		/// Every item must be a MediaContentModel or the cast throws; the series list passes, so
		/// SeriesModel items pass this cast too.
		/// </summary>
		private static string Ids<T>(IEnumerable<T> items) where T : CoreModel
		{
			return string.Join(",", items.Cast<MediaContentModel>().Select(i => i.Id));
		}

		/// <summary>
		/// An IOException, for example while the writer still holds the file, counts as not holding
		/// the text yet, so polling goes on.
		/// </summary>
		private static bool FileHolds(string file, string text)
		{
			try
			{
				return File.Exists(file) && File.ReadAllText(file).Contains(text);
			}
			catch (IOException)
			{
				return false;
			}
		}
	}
}
