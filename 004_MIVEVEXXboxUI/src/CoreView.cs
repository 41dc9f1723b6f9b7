/*
 * Base page for the app's views, which ties a page to its CoreViewModel and passes navigation and
 * legend/back settings through to it. When the page loads, Data (or Tag when Data is null) is
 * copied onto the view model, and the view model becomes the DataContext. On each navigation to
 * the page, data the navigation service kept for that navigation replaces Data before the view
 * model's OnNavigatedTo runs. Leaving the page calls OnNavigatedFrom. LegendType and
 * BackActionValue are read from the view model, with defaults when there is none.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Navigation;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.InversionOfControl;
using Ninject;
using MIVEVEX.Xbox.Services.Navigation;
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.UI
{
    public class CoreView : XboxApplicationPage, IRefAppNavigationItem
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(CoreViewModel), typeof(CoreView), new PropertyMetadata(null));

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(CoreView), new PropertyMetadata(null));

        public CoreView()
        {
            if (!DesignerProperties.IsInDesignTool)
            {
                // Dont load a copy of the page -- we want to source from
                // the navigation service for properly handling the journal
                this.NavigationCacheMode = System.Windows.Navigation.NavigationCacheMode.Enabled;
            }
            this.Loaded += CoreView_Loaded;
        }

        /// <summary>
        /// Runs on every Loaded event, so Data is pushed to the view model again each time Loaded
        /// fires.
        /// </summary>
        private void CoreView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.SetViewModel();
        }

        public CoreViewModel ViewModel
        {
            get { return (CoreViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Does nothing while ViewModel is null, so ViewModel must be assigned before Loaded.
        /// Setting ViewModel.Data runs its OnDataSet before the DataContext is set.
        /// </summary>
        private void SetViewModel()
        {
            if (ViewModel != null)
            {
                if (this.Data != null)
                {
                    ViewModel.Data = this.Data;
                }
                else
                {
                    ViewModel.Data = this.Tag;
                }
                this.SetDataContext();
            }
        }

        protected virtual void SetDataContext()
        {
            DataContext = ViewModel;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (DesignerProperties.IsInDesignTool)
            {
                // Dont perform any logic here as the properties used are internal to the app and not available
                // in the designer.
                return;
            }
            // Data set here has no change callback, so it reaches ViewModel.Data only when
            // SetViewModel runs on Loaded.
            object retrievedData = IoC.Get<INavigationService>().GetPostNavigationData(this.NavigationContext);

            if (retrievedData != null)
            {
                this.Data = retrievedData;
            }

            this.ViewModel.OnNavigatedTo();

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            this.ViewModel.OnNavigatedFrom();

            base.OnNavigatedFrom(e);
        }

	    public NavigationItemType LegendType
	    {
		    get
		    {
				var viewModel = this.ViewModel;
				// Falls back to the same defaults CoreViewModel returns, so a page without a view
				// model acts like one with no overrides.
				return viewModel != null ? viewModel.LegendType : NavigationItemType.Default;
		    }
	    }

		public BackAction BackActionValue
		{
			get
			{
				var viewModel = this.ViewModel;
				return viewModel != null ? viewModel.BackActionValue : BackAction.NavigateBack;
			}	
		}
    }
}
