/*
 * Chooses filter and sort actions for a list of item view models and hands the result back through
 * a callback. Only a list made entirely of episode and series item view models gets the media
 * content actions. Any other list is passed to the callback as is, and the name queries return
 * empty lists for it. FilterAndSortContent chains the two steps: the filter's output, copied with
 * ToList, goes into SortContent, which checks the type of the filtered list again.
 */
namespace MIVEVEX.Xbox.UI.MoreOverflow
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
    using MIVEVEX.Xbox.Common;
    using MIVEVEX.Xbox.Models;
    using MIVEVEX.Xbox.Services;
    using MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions;
    using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
    using MIVEVEX.Xbox.UI.SharedItemViews.Series;

    public static class ViewModelListFilterAndSortHelper
    {
        public static void FilterAndSortContent(string filterActionName, string sortActionName, List<CoreViewModel> models, Action<List<CoreViewModel>> callback)
        {
            IFilterActions filterActions = null;
           
            // All returns true for an empty list, so an empty list is handled as a media list. A
            // null list makes All throw ArgumentNullException.
            if (ViewModelListFilterAndSortHelper.IsMediaItemViewModelList(models))
            {
                filterActions = new MediaContentFilterActions();
            }

            if (filterActions != null)
            {
                filterActions.FilterAction(filterActionName, models, filteredModels => ViewModelListFilterAndSortHelper.SortContent(sortActionName, filteredModels.ToList(), callback));
            }
            else
            {
                // Without a matching action set, the callback receives the same list instance,
                // unfiltered and unsorted.
                callback(models);
            }
        }

        public static void SortContent(string sortActionName, List<CoreViewModel> models, Action<List<CoreViewModel>> callback)
        {
            ISortActions sortActions = null;
          
            if (ViewModelListFilterAndSortHelper.IsMediaItemViewModelList(models))
            {
                sortActions = new MediaContentSortActions();
            }

            if (sortActions != null)
            {
                sortActions.SortAction(sortActionName, models, sortedModels => callback(sortedModels.ToList()));
            }
            else
            {
                callback(models);
            }
        }

        /// <summary>
        /// The media content actions filter and sort episode and series tiles only.
        /// </summary>
        public static bool IsMediaItemViewModelList(List<CoreViewModel> models)
        {
            // Any element of another type, or a null element, makes this false.
            return models.All(model => model is EpisodeItemViewModel || model is SeriesItemViewModel);
        }

        public static List<string> FilterActionNamesForList(List<CoreViewModel> models)
        {
            IFilterActions filterActions = null;
            List<string> filterActionNames = new List<string>();
           
            if (ViewModelListFilterAndSortHelper.IsMediaItemViewModelList(models))
            {
                filterActions = new MediaContentFilterActions();
            }

            if (filterActions != null)
            {
                // The names come from the same MediaContentFilterActions type that
                // FilterAndSortContent uses for this list.
                filterActionNames = filterActions.FilterActionNames;
            }

            return filterActionNames;
        }

        public static List<string> SortActionNamesForList(List<CoreViewModel> models)
        {
            ISortActions sortActions = null;
            List<string> sortActionNames = new List<string>();
          
            if (ViewModelListFilterAndSortHelper.IsMediaItemViewModelList(models))
            {
                sortActions = new MediaContentSortActions();
            }

            if (sortActions != null)
            {
                sortActionNames = sortActions.SortActionNames;
            }

            return sortActionNames;
        }

       
    }
}
