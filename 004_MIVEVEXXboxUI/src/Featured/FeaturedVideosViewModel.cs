/*
 * Loads featured videos once, pads short lists by repeating the first video, removes parentally
 * restricted items and splits the rest into two headline tiles and a rotator strip. OnDataSet
 * starts the request only while Videos is still null, and GetVideosCompleted is the callback that
 * fills Videos, RotatorContent, Video1 and Video2 inside BeginInvoke. Three commands send
 * navigation messages through the messenger.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.SharedItemViews;
using Ninject;
using System.Windows;
using System.Windows.Input;

namespace MIVEVEX.Xbox.UI.Featured
{
    public class FeaturedVideosViewModel : CoreViewModel
    {
        private IEnumerable<MediaContentModel> videos;
        private IEnumerable<CoreViewModel> rotatorContent;
        private CoreViewModel video1;
        private CoreViewModel video2;

        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        public override void OnDataSet()
        {
            base.OnDataSet();

            // Once Videos has been set, later data sets keep the existing lists instead of
            // fetching again.
            if (Videos != null)
            {
                return;
            }

            //Get Featured Videos
            VideosDataProvider.GetFeaturedVideos(GetVideosCompleted);

        }

        protected void GetVideosCompleted(IEnumerable<MediaContentModel> result)
        {
            var featuredVideos = result.ToList();
            var count = featuredVideos.Count();
            // Lists of 1 to 6 items get copies of the first item until there are 11, because the
            // loop runs from count to 10 inclusive: 3 results gain 8 copies. An empty result stays
            // empty, so Video1 and Video2 end up null.
            if (count > 0 && featuredVideos.Count() < 7)
            {
                for (int i = count; i <= 10; i++)
                {
                    featuredVideos.Add(featuredVideos[0]);
                }
            }
            BeginInvoke(() =>
            {
                Videos = ParentalControlService.FilterRestricted(featuredVideos);

                // The view models are built from the filtered list, so the slot positions below
                // count only the videos that remain after filtering.
                var items = Videos.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();

                // Indexes 2 to 6 feed the rotator and indexes 0 and 1 go to the headline tiles, so
                // no item appears in both places.
                RotatorContent = items
                    .Skip(2)
                    .Take(5).ToList();

                // Every rotator entry gets the same style from the application resources; the cast
                // expects each entry to be a SharedItemViewModel.
                Style style = Application.Current.Resources["XBoxButtonStyleNoZoom"] as Style;
                foreach (var item in RotatorContent)
                {
                    (item as SharedItemViewModel).ButtonStyle = style;
                }

                // Skip, Take and FirstOrDefault give null instead of throwing when fewer than one
                // or two items survive filtering.
                Video1 = items.Skip(0)
                    .Take(1)
                    .FirstOrDefault();

                Video2 = items.Skip(1)
                    .Take(1)
                    .FirstOrDefault();
            });
        }

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand whose action sends a
        /// NavigateToMessage for its page; the receiver of the message does the navigating.
        /// </summary>
        public ICommand NavigateToBookmarksCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    MessengerInstance.Send(new NavigateToMessage(Pages.MyPlaylistPage));

                });
            }
        }

        public ICommand NavigateToMostPopularCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    MessengerInstance.Send(new NavigateToMessage(Pages.MostPopularPage));
                });
            }
        }

        public ICommand NavigateToLiveCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    MessengerInstance.Send(new NavigateToMessage(Pages.LivePivotPage));
                });
            }
        }

        #region Model Props
        /// <summary>
        /// The setters store the value and raise PropertyChanged with the property name, with no
        /// equality check, so assigning the same value still notifies bound views.
        /// </summary>
        public IEnumerable<MediaContentModel> Videos
        {
            get
            {
                return videos;
            }
            set
            {
                videos = value;
                this.RaisePropertyChanged("Videos");
            }
        }

        public IEnumerable<CoreViewModel> RotatorContent
        {
            get
            {
                return rotatorContent;
            }
            set
            {
                rotatorContent = value;
                this.RaisePropertyChanged("RotatorContent");
            }
        }

        public CoreViewModel Video1
        {
            get
            {
                return video1;
            }
            set
            {
                video1 = value;
                this.RaisePropertyChanged("Video1");
            }
        }

        public CoreViewModel Video2
        {
            get
            {
                return video2;
            }
            set
            {
                video2 = value;
                this.RaisePropertyChanged("Video2");
            }
        }

        #endregion

    }
}
