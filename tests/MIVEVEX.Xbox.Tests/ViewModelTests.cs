/*
 * Checks the UI view models once AppStart.Join has run. The locator's properties must each resolve
 * to their declared type, with every [Inject] service property filled. SharedItemViewModelHelper
 * must wrap each model kind in its matching item view model. The More list's filter and sort
 * actions must reorder a mixed list of series and episodes, and Shown turns the list each action
 * hands back into initials so that whole orders compare as one string.
 */
namespace MIVEVEX.Xbox.Tests
{
	using System.Collections.Generic;
	using System.Linq;

	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.MoreOverflow;
	using MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions;
	using MIVEVEX.Xbox.UI.SharedItemViews;
	using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
	using MIVEVEX.Xbox.UI.SharedItemViews.Program;
	using MIVEVEX.Xbox.UI.SharedItemViews.Series;

	using Ninject;

	using Xunit;

	/// <summary>
	/// The UI part's view models as the app's module joins them.
	/// </summary>
	public class ViewModelTests
	{
		/// <summary>
		/// xUnit builds a new instance for each fact, so Join runs before every test in this class.
		/// </summary>
		public ViewModelTests()
		{
			AppStart.Join();
		}

		[Fact]
		public void TheLocatorsViewModelsResolveWithTheirServices()
		{
			var locator = new ViewModelLocator();
			foreach (var property in typeof(ViewModelLocator).GetProperties())
			{
				var viewModel = property.GetValue(locator);
				Assert.IsType(property.PropertyType, viewModel);
				// Only properties marked with InjectAttribute, inherited ones included, are
				// checked, and the message names both properties so a failure shows which service
				// was left null.
				foreach (var service in property.PropertyType.GetProperties().Where(p => p.IsDefined(typeof(InjectAttribute), true)))
				{
					Assert.True(service.GetValue(viewModel) != null, property.Name + "." + service.Name);
				}
			}
		}

		[Fact]
		public void SharedItemViewModelHelperGivesEachKindItsItemViewModel()
		{
			var program = new ProgramModel { Title = "E3 Trailer", ObjectName = "Halo 4" };
			var episode = new EpisodeModel { Id = "e-hd-2", Title = "Sound", SeriesName = "Halo Diaries" };
			var series = new SeriesModel { Title = "Halo Diaries" };

			var programItem = (ProgramItemViewModel)SharedItemViewModelHelper.GetContentItemViewModel(program);
			Assert.Same(program, programItem.ProgramModel);
			Assert.Equal("Halo 4", programItem.Title);
			// With IsGuide set the title comes from Title ("Act 1"), while the program above
			// without it shows its ObjectName ("Halo 4").
			Assert.Equal("Act 1", ((ProgramItemViewModel)SharedItemViewModelHelper.GetContentItemViewModel(new ProgramModel { Title = "Act 1", ObjectName = "Gears", IsGuide = true })).Title);
			Assert.Same(episode, ((EpisodeItemViewModel)SharedItemViewModelHelper.GetContentItemViewModel(episode)).EpisodeModel);
			Assert.Same(series, ((SeriesItemViewModel)SharedItemViewModelHelper.GetContentItemViewModel(series)).SeriesModel);
		}

		/// <summary>
		/// The video API's ids grow with time, so "Newest" (the highest id first) is the latest added.
		/// </summary>
		[Fact]
		public void MoreListFiltersAndSortsAMixedListAsItsOptionsSay()
		{
			// The ids are compared as strings: "4c54cde7…0b" sorts below both "4c54ce08…" ids, and
			// "4c54d0a1…44" sorts highest.
			var items = new MediaContentModel[]
			{
				new SeriesModel { Id = "4c54cde72db5b952e600000b", Title = "Dev Diaries" },
				new EpisodeModel { Id = "4c54ce082db5b95aaa000031", Title = "Sound", SeriesName = "Halo Diaries" },
				new SeriesModel { Id = "4c54ce082db5b95aaa000020", Title = "Halo Diaries" },
				new EpisodeModel { Id = "4c54d0a12db5b95aaa000044", Title = "Animation", SeriesName = "Dev Diaries" }
			}.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
			var filters = new MediaContentFilterActions();
			var sorts = new MediaContentSortActions();
			Assert.Equal(new[] { "All", "Series only", "Episodes only" }, filters.FilterActionNames);
			Assert.Equal(new[] { "Newest", "A to Z", "Z to A" }, sorts.SortActionNames);

			Assert.Equal("DD,HD:S,HD,DD:A", Shown(filters.FilterAction, "All", items));
			Assert.Equal("DD,HD", Shown(filters.FilterAction, "Series only", items));
			Assert.Equal("HD:S,DD:A", Shown(filters.FilterAction, "Episodes only", items));
			// Highest id first: …44 (DD:A), …31 (HD:S), …20 (HD), …0b (DD).
			Assert.Equal("DD:A,HD:S,HD,DD", Shown(sorts.SortAction, "Newest", items));
			// Animation follows Dev Diaries instead of leading, so each episode sorts after its
			// series name, then by its own title.
			Assert.Equal("DD,DD:A,HD,HD:S", Shown(sorts.SortAction, "A to Z", items));
			Assert.Equal("HD:S,HD,DD:A,DD", Shown(sorts.SortAction, "Z to A", items));

			// A list no action handles comes back as it came.
			var programs = new List<CoreViewModel> { SharedItemViewModelHelper.GetContentItemViewModel(new ProgramModel { Title = "E3 Trailer" }) };
			List<CoreViewModel> shown = null;
			// Null filter and sort names with a program list must hand the very same list instance
			// back.
			ViewModelListFilterAndSortHelper.FilterAndSortContent(null, null, programs, r => shown = r);
			Assert.Same(programs, shown);
		}

		/// <summary>
		/// The list an action hands its callback, as initials: "HD" a series, "HD:S" its episode.
		/// </summary>
		private static string Shown(System.Action<string, IList<CoreViewModel>, System.Action<IList<CoreViewModel>>> action, string name, IList<CoreViewModel> items)
		{
			IList<CoreViewModel> result = null;
			// The action must call back before it returns, or result is still null when Select
			// runs.
			action(name, items, r => result = r);
			// Anything that is not a series item is cast as an episode item, so the list may hold
			// only those two kinds.
			return string.Join(",", result.Select(i => i is SeriesItemViewModel
				? Initials(((SeriesItemViewModel)i).SeriesModel.Title)
				: Initials(((EpisodeItemViewModel)i).EpisodeModel.SeriesName) + ":" + ((EpisodeItemViewModel)i).EpisodeModel.Title[0]));
		}

		private static string Initials(string title)
		{
			return string.Concat(title.Split(' ').Select(w => w[0]));
		}
	}
}
