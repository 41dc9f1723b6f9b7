/*
 * Sorts a list of episode and series item view models by one of three options, chosen by its
 * localized display text. The label-to-option map is rebuilt on each call: SortActionNames exposes
 * its labels for a menu, and SortAction turns the chosen label into an option, then into a sort
 * method, and passes the sorted list to a callback. Each sort method maps the underlying media
 * models to their view models, orders the models, and reads the view models back in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortOptions;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Series;

namespace MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
    public class MediaContentSortActions : ISortActions
    {
        #region Sort By Actions

        /// <summary>
        /// Keys are the localized texts found by using each enum value's name as the localization
        /// key, and values are the options themselves. If two options came out with the same text,
        /// the initializer would throw, since Add rejects duplicate keys.
        /// </summary>
        private Dictionary<string, MediaContentSortOption> GetSortOptionsTextHashMap()
        {
            return new Dictionary<string, MediaContentSortOption>()
                       {
                           {
                               Localization.GetByLocalizationKey(string.Format(CultureInfo.InvariantCulture, "{0}", MediaContentSortOption.SortOptionRelease)),
                               MediaContentSortOption.SortOptionRelease
                               },
                           {
                               Localization.GetByLocalizationKey(string.Format(CultureInfo.InvariantCulture, "{0}", MediaContentSortOption.SortOptionAtoZ)),
                               MediaContentSortOption.SortOptionAtoZ
                               },
                           {
                               Localization.GetByLocalizationKey(string.Format(CultureInfo.InvariantCulture, "{0}", MediaContentSortOption.SortOptionZtoA)),
                               MediaContentSortOption.SortOptionZtoA
                               }
                       };
        }

        #endregion

        #region ISortActions Members

        public List<string> SortActionNames
        {
            get
            {
                // Labels are read from a freshly built map, so they match the text SortAction will
                // look up under the current localization.
                Dictionary<string, MediaContentSortOption> sortOptionsTextHashMap = GetSortOptionsTextHashMap();
                return sortOptionsTextHashMap.Select(pair => pair.Key).ToList();
            }
        }

        public void SortAction(string sortActionName, IList<CoreViewModel> models, Action<IList<CoreViewModel>> callback)
        {
            Dictionary<string, MediaContentSortOption> sortOptionsTextHashMap = GetSortOptionsTextHashMap();
            // Second stage of the lookup, from option to sort method; a new option needs an entry
            // in both dictionaries, or its label is ignored.
            Dictionary<MediaContentSortOption, Func<IList<CoreViewModel>, IList<CoreViewModel>>> sortOptionActionMethods =
                new Dictionary<MediaContentSortOption, Func<IList<CoreViewModel>, IList<CoreViewModel>>>();

            sortOptionActionMethods.Add(MediaContentSortOption.SortOptionRelease, SortOptionReleaseAction);
            sortOptionActionMethods.Add(MediaContentSortOption.SortOptionAtoZ, SortOptionAtoZAction);
            sortOptionActionMethods.Add(MediaContentSortOption.SortOptionZtoA, SortOptionZtoAAction);

            // Starts empty, so an unknown label passes an empty list to the callback rather than
            // the unsorted input.
            IList<CoreViewModel> result = new List<CoreViewModel>();

            if (sortOptionsTextHashMap.ContainsKey(sortActionName) && sortOptionActionMethods.ContainsKey(sortOptionsTextHashMap[sortActionName]))
            {
                // The label is first turned into an option, then the option into its method, which
                // receives the caller's list as given.
                result = sortOptionActionMethods[sortOptionsTextHashMap[sortActionName]](models);
            }

            // The callback is invoked directly, before SortAction returns.
            callback(result);
        }

        #endregion

        #region Sort Actions

        /// <summary>
        /// Orders by the media models' Id, highest first: Ids 5, 12 and 9 come out as 12, 9, 5.
        /// </summary>
        private IList<CoreViewModel> SortOptionReleaseAction(IList<CoreViewModel> allModels)
        {
            Dictionary<MediaContentModel, CoreViewModel> coreViewModelDictionary = GetCoreViewModelDictionary(allModels);
            IOrderedEnumerable<MediaContentModel> orderedKeys = coreViewModelDictionary.Keys.OrderByDescending(key => key.Id);
            return orderedKeys.Select(mediaContentModel => coreViewModelDictionary[mediaContentModel]).ToList();
        }

        /// <summary>
        /// Ascending sort by display text. Episodes are compared on the localized
        /// "EpisodeExtendedTitle" text built from series name and episode title, series on their
        /// Title, using the default string comparison of OrderBy.
        /// </summary>
        private IList<CoreViewModel> SortOptionAtoZAction(IList<CoreViewModel> allModels)
        {
            Dictionary<MediaContentModel, CoreViewModel> coreViewModelDictionary = GetCoreViewModelDictionary(allModels);
            IOrderedEnumerable<MediaContentModel> orderedKeys = coreViewModelDictionary.Keys.OrderBy(key =>
                                                                                                                 {
                                                                                                                     if (key is EpisodeModel)
                                                                                                                     {
                                                                                                                         var episodeModel = key as EpisodeModel;
                                                                                                                         return
                                                                                                                             Localization.Format("EpisodeExtendedTitle",
                                                                                                                                                 new[]
                                                                                                                                                     {
                                                                                                                                                         episodeModel.SeriesName,
                                                                                                                                                         episodeModel.Title
                                                                                                                                                     });
                                                                                                                     }
                                                                                                                     return key.Title;
                                                                                                                 });
            return orderedKeys.Select(mediaContentModel => coreViewModelDictionary[mediaContentModel]).ToList();
        }

        /// <summary>
        /// Uses the same key selector as SortOptionAtoZAction in descending order; the selector is
        /// written twice, so a change to one must be copied to the other.
        /// </summary>
        private IList<CoreViewModel> SortOptionZtoAAction(IList<CoreViewModel> allModels)
        {
            Dictionary<MediaContentModel, CoreViewModel> coreViewModelDictionary = GetCoreViewModelDictionary(allModels);
            IOrderedEnumerable<MediaContentModel> orderedKeys = coreViewModelDictionary.Keys.OrderByDescending(key =>
                                                                                                                           {
                                                                                                                               if (key is EpisodeModel)
                                                                                                                               {
                                                                                                                                   var episodeModel = key as EpisodeModel;
                                                                                                                                   return
                                                                                                                                       Localization.Format("EpisodeExtendedTitle",
                                                                                                                                                           new[]
                                                                                                                                                               {
                                                                                                                                                                   episodeModel.SeriesName,
                                                                                                                                                                   episodeModel.Title
                                                                                                                                                               });
                                                                                                                               }
                                                                                                                               return key.Title;
                                                                                                                           });
            return orderedKeys.Select(mediaContentModel => coreViewModelDictionary[mediaContentModel]).ToList();
        }

        #endregion

        /// <summary>
        /// Keeps only EpisodeItemViewModel and SeriesItemViewModel entries, so any other view model
        /// in the input is missing from the sorted result. Each entry is keyed by its underlying
        /// model, so two view models sharing one model make Add throw ArgumentException.
        /// </summary>
        private Dictionary<MediaContentModel, CoreViewModel> GetCoreViewModelDictionary(IList<CoreViewModel> allViewModels)
        {
            Dictionary<MediaContentModel, CoreViewModel> allViewModelsDictionary = new Dictionary<MediaContentModel, CoreViewModel>();
            List<EpisodeItemViewModel> episodeItemViewModels = allViewModels.OfType<EpisodeItemViewModel>().ToList();
            foreach (EpisodeItemViewModel episodeItemViewModel in episodeItemViewModels)
            {
                allViewModelsDictionary.Add(episodeItemViewModel.EpisodeModel, episodeItemViewModel);
            }
            // Series are added after episodes, but that order has no effect because each sort
            // method reorders the keys.
            List<SeriesItemViewModel> seriesItemViewModels = allViewModels.OfType<SeriesItemViewModel>().ToList();
            foreach (SeriesItemViewModel seriesItemViewModel in seriesItemViewModels)
            {
                allViewModelsDictionary.Add(seriesItemViewModel.SeriesModel, seriesItemViewModel);
            }
            return allViewModelsDictionary;
        }
    }
}
