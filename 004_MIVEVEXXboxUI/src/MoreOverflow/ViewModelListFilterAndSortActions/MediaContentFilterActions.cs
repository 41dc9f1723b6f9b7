/*
 * Provides the filter choices for a list of view models: each choice is a localized label tied to
 * a MediaContentFilterOption, and applying one returns the full list, only episode items or only
 * series items. The label table is rebuilt on every call from the current localization.
 * FilterActionNames and FilterAction therefore stay in step as long as the texts don't change
 * between the two calls. FilterAction resolves a label to an option, then the option to a filter
 * function, and passes the outcome to the callback.
 */
using System.Collections.Generic;
using System.Linq;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Common.ViewModel;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortOptions;
using MIVEVEX.Xbox.UI.SharedItemViews;
using System.Globalization;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Series;
using System;

namespace MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
    public class MediaContentFilterActions : IFilterActions
    {
        public List<string> FilterActionNames
        {
            get
            {
                var filterOptionTextHashMap = GetFilterOptionsTextHashMap();
                return filterOptionTextHashMap.Select(ft => ft.Key).ToList();
            }
        }

        /// <summary>
        /// Each key is the localized text looked up by the option's enum name; for example,
        /// FilterOptionSeriesOnly is looked up as the key "FilterOptionSeriesOnly". Two options
        /// that localize to the same text would make this initializer throw.
        /// </summary>
        private Dictionary<string, MediaContentFilterOption> GetFilterOptionsTextHashMap()
        {
            return new Dictionary<string, MediaContentFilterOption>
            {
                { Localization.GetByLocalizationKey(string.Format(CultureInfo.InvariantCulture, "{0}", MediaContentFilterOption.FilterOptionAll)), MediaContentFilterOption.FilterOptionAll },
                { Localization.GetByLocalizationKey(string.Format(CultureInfo.InvariantCulture, "{0}", MediaContentFilterOption.FilterOptionSeriesOnly)), MediaContentFilterOption.FilterOptionSeriesOnly },
                { Localization.GetByLocalizationKey(string.Format(CultureInfo.InvariantCulture, "{0}", MediaContentFilterOption.FilterOptionEpisodeOnly)), MediaContentFilterOption.FilterOptionEpisodeOnly }
            };
        }

        public void FilterAction(string filterActionName, System.Collections.Generic.IList<CoreViewModel> models, System.Action<System.Collections.Generic.IList<CoreViewModel>> callback)
        {
            var filterActionToFilterOptionMap = GetFilterOptionsTextHashMap();
            // Second table from option to filter function; a label must resolve through both
            // tables before any filter runs.
            var filterOptionToActionHashMap = new Dictionary<MediaContentFilterOption, System.Func<System.Collections.Generic.IList<CoreViewModel>, System.Collections.Generic.IList<CoreViewModel>>>();
            filterOptionToActionHashMap.Add(MediaContentFilterOption.FilterOptionAll, FilterAllAction);
            filterOptionToActionHashMap.Add(MediaContentFilterOption.FilterOptionEpisodeOnly, FilterEpisodesAction);
            filterOptionToActionHashMap.Add(MediaContentFilterOption.FilterOptionSeriesOnly, FilterSeriesAction);

            // An unknown label leaves this empty list, so the callback then receives no items
            // rather than the input.
            System.Collections.Generic.IList<CoreViewModel> result = new System.Collections.Generic.List<CoreViewModel>();

            if (filterActionToFilterOptionMap.ContainsKey(filterActionName) && filterOptionToActionHashMap.ContainsKey(filterActionToFilterOptionMap[filterActionName]))
            {
                result = filterOptionToActionHashMap[filterActionToFilterOptionMap[filterActionName]].Invoke(models);
            }
            
            // Runs synchronously on the caller's thread, whether or not a filter matched.
            callback.Invoke(result);
        }

        private IList<CoreViewModel> FilterAllAction(System.Collections.Generic.IList<CoreViewModel> allModels)
        {
            // Returns the same list instance, not a copy.
            return allModels;
        }

        private IList<CoreViewModel> FilterEpisodesAction(System.Collections.Generic.IList<CoreViewModel> allModels)
        {
            // OfType drops every item that isn't an EpisodeItemViewModel and keeps the rest in
            // their order; Cast only restores the element type.
            return allModels.OfType<EpisodeItemViewModel>().Cast<CoreViewModel>().ToList();
        }

        private IList<CoreViewModel> FilterSeriesAction(System.Collections.Generic.IList<CoreViewModel> allModels)
        {
            return allModels.OfType<SeriesItemViewModel>().Cast<CoreViewModel>().ToList();
        }
    }
}
