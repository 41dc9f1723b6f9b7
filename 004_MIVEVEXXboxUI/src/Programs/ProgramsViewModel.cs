/*
 * Loads the video list for the category key held in Data, drops parentally restricted items, and
 * wraps the rest in item view models for the view. OnDataSet starts the request only until the
 * videos have arrived. GetVideosCompleted fills Videos and ProgramItemViewModels, then switches to
 * ItemsAvailableState. OpenMoreCommand passes the full item list to the More page under a
 * localized title.
 */
namespace MIVEVEX.Xbox.UI.Programs
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using MIVEVEX.Xbox.Common;
    using MIVEVEX.Xbox.Common.InversionOfControl;
    using MIVEVEX.Xbox.Common.Resources;
    using MIVEVEX.Xbox.Models;
    using MIVEVEX.Xbox.Services;
    using MIVEVEX.Xbox.Services.Messages;
    using MIVEVEX.Xbox.Services.MyPlaylist;
    using MIVEVEX.Xbox.Services.ParentalControl;
    using MIVEVEX.Xbox.UI.SharedItemViews;
    using MIVEVEX.Xbox.UI.SharedItemViews.Program;
    using Ninject;

    using MIVEVEX.Xbox.Common.Analytics;

    public class ProgramsViewModel : CoreViewModel
    {
        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

		private IEnumerable<MediaContentModel> videos;
        public IEnumerable<MediaContentModel> Videos
        {
            get 
            { 
                return this.videos; 
            }
            set
            {
                this.videos = value;
                this.RaisePropertyChanged("Videos");
            }
        }
        
        private IEnumerable<CoreViewModel> programItemViewModels;
        public IEnumerable<CoreViewModel> ProgramItemViewModels
        {
            get 
            { 
                return this.programItemViewModels; 
            }
            set
            {
                this.programItemViewModels = value;
                this.RaisePropertyChanged("ProgramItemViewModels");
            }
        }



        private string overflowTitleKey;
        public string OverflowTitleKey
        {
            get
            {
                return this.overflowTitleKey;
            }

            // Only trailer, guide and review map to localization keys; for example, guide gives
            // OverflowTitleGuides. Any other value, including null, leaves the previous key in
            // place, yet PropertyChanged is still raised.
            set
            {
                switch (value)
                {
                    case "trailer":
                        this.overflowTitleKey = "OverflowTitlePreviews";
                        break;

                    case "guide":
                        this.overflowTitleKey = "OverflowTitleGuides";
                        break;

                    case "review":
                        this.overflowTitleKey = "OverflowTitleReviews";
                        break;
                }

                this.RaisePropertyChanged("OverflowTitleKey");
            }
        }

        /// <summary>
        /// Opens the whole list on the More page under its overflow title.
        /// </summary>
        public ICommand OpenMoreCommand
        {
            get
            {
                // The title is looked up when the command runs, and the items are copied into a
                // new list. CanExecute stays false until the items have loaded.
                return new RelayCommand(() => this.MessengerInstance.Send(new OpenMoreViewMessage(new MorePageData
                {
                    MoreOverflowTitle = Localization.GetByLocalizationKey(this.OverflowTitleKey),
                    List = this.ProgramItemViewModels.ToList()
                })), () => this.ProgramItemViewModels != null);
            }
        }

        public override void OnDataSet()
        {
            // A repeat call returns before base.OnDataSet, so the base handling runs only until
            // the videos arrive.
            if(this.Videos != null)
                return;

            base.OnDataSet();
            // Data must be non-null. Its ToString value serves as both the title key and the
            // request key.
            this.OverflowTitleKey = this.Data.ToString();
            if(this.ProgramItemViewModels == null)
                this.VideosDataProvider.GetVideos(this.Data.ToString(), GetVideosCompleted);
        }

        protected void GetVideosCompleted(List<MediaContentModel> result)
        {
            this.BeginInvoke(() =>
            {
                this.Videos = ParentalControlService.FilterRestricted(result);
                // ToList materializes the Select, so each item view model is built once instead of
                // again on every enumeration by bindings or OpenMoreCommand.
                this.ProgramItemViewModels = this.Videos.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
                this.CurrentVisualStateName = "ItemsAvailableState";
            });
          
        }
    }
}
