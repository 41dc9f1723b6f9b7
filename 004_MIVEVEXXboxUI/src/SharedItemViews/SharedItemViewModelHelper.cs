/*
 * Turns a content model into the matching list item view model, which is resolved from the IoC
 * container and filled from the model. The types are tested in a fixed order, episode, then
 * series, then program, and the first match decides. Anything else, including null, gives null.
 */
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using MIVEVEX.Xbox.UI.SharedItemViews.Series;

namespace MIVEVEX.Xbox.UI.SharedItemViews
{
    public static class SharedItemViewModelHelper
    {
        public static CoreViewModel GetContentItemViewModel(CoreModel content)
        {
            var episode = content as EpisodeModel;
            if (episode != null)
            {
                var episodeItemViewModel = IoC.Get<EpisodeItemViewModel>();
                episodeItemViewModel.FormattedReleaseDate = episode.ReleaseDate.ToFormattedReleaseDate();
                episodeItemViewModel.EpisodeModel = episode;

                return episodeItemViewModel;
            }

            var series = content as SeriesModel;
            if (series != null)
            {
                var seriesItemViewModel = IoC.Get<SeriesItemViewModel>();
                seriesItemViewModel.SeriesModel = series;

                return seriesItemViewModel;
            }

            var program = content as ProgramModel;
            if (program != null)
            {
                var programItemViewModel = IoC.Get<ProgramItemViewModel>();
                programItemViewModel.FormattedReleaseDate = program.ReleaseDate.ToFormattedReleaseDate();

                var programTitle = program.Title;
                // A non-empty ObjectName replaces the title, except for guide programs, which keep
                // Title.
                if (!string.IsNullOrEmpty(program.ObjectName) && !program.IsGuide)
                    programTitle = program.ObjectName;

                // The chosen title is set before ProgramModel is assigned.
                programItemViewModel.Title = programTitle;
                programItemViewModel.ProgramModel = program;

                return programItemViewModel;
            }

            return null;
        }
    }
}
