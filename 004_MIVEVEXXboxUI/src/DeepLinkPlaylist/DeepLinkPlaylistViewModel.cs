/*
 * Shows a titled list of media items that is passed in as page data, after parental controls have
 * filtered it. OnDataSet unpacks the data once. LoadList filters the models, turns each one into
 * an item view model and adds it to ListData, then picks the visual state and subtitle from the
 * item count. BackActionValue makes Back exit the app when the app was launched through a deep
 * link, and go home otherwise.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Controls.UXModels;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.DeepLinking;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.Services.Search;
using MIVEVEX.Xbox.UI.SharedItemViews;
using MMPPF.Core;
using MMPPF.Plugins;
using Ninject;

namespace MIVEVEX.Xbox.UI.DeepLinkPlaylist
{
	public class DeepLinkPlaylistViewModel : CoreViewModel
	{
		[Inject]
		public IVideosDataProvider VideosDataProvider { get; set; }

		[Inject]
		public IDeepLinkLaunchService LaunchService { get; set; }

		[Inject]
		public IParentalControlService ParentalControlService { get; set; }

		public override void OnDataSet()
		{
			// A title that is already set means the data has been used, so later OnDataSet calls
			// keep the current list instead of clearing and reloading it.
			if(!string.IsNullOrEmpty(this.PageTitle))
			{
				return;
			}

			// Page data must be an object array with the title string at index 0 and a sequence of
			// MediaContentModel at index 1.
			var data = Data as object[];
			this.PageTitle = (string)data[0];
			this.ListData.Clear();
			LoadList(data[1] as IEnumerable<MediaContentModel>);
			
			base.OnDataSet();
		}

		protected void LoadList(IEnumerable<MediaContentModel> result)
		{
			var filteredResults = this.ParentalControlService.FilterRestricted(result);

			this.BeginInvoke(() =>
			{
				foreach(var model in filteredResults.Select(SharedItemViewModelHelper.GetContentItemViewModel))
				{
					listData.Add(model);
				}


				// An empty list, including one where the parental filter removed every item, shows
				// the missing-items state and leaves the subtitle unchanged.
				if(this.ListData.Count == 0)
				{
					this.CurrentVisualStateName = missingItemsStateName;
				}
				else
				{
					this.CurrentVisualStateName = itemsAvailableState;
					this.PageSubtitle = CountHelper.ToFormattedItemString(listData.Count);

				}
			});
		}

		private string missingItemsStateName = "MissingItemsState";
		private string itemsAvailableState = "ItemsAvailableState";
		private ObservableCollection<CoreViewModel> listData = new ObservableCollection<CoreViewModel>();
		private string pageTitle;
		private string pageSubtitle;

		public string PageTitle
		{
			get
			{
				return pageTitle;
			}
			set
			{
				pageTitle = value;
				RaisePropertyChanged("PageTitle");
			}
		}

		public string PageSubtitle
		{
			get
			{
				return pageSubtitle;
			}
			set
			{
				pageSubtitle = value;
				RaisePropertyChanged("PageSubtitle");
			}
		}

		public ObservableCollection<CoreViewModel> ListData
		{
			get
			{
				return listData;
			}
			set
			{
				listData = value;
				// The change notification is raised only for a non-empty collection, but the
				// subtitle is recomputed on every assignment.
				if(listData.Count > 0)
				{
					RaisePropertyChanged("ListData");
				}
				this.PageSubtitle = CountHelper.ToFormattedItemString(listData.Count);
			}
		}

		public override BackAction BackActionValue
		{
			get
			{
				return LaunchService.IsApplicationLaunchedDeepLinked ? BackAction.ExitApp : BackAction.NavigateHome;
			}
		}
	}
}
