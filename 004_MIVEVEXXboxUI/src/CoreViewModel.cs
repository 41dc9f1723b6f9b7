/*
 * Base view model for the views, holding the navigation data a view hands over, a deferred visual
 * state name, legend/back defaults and the view's voice commands. Setting Data raises a change and
 * calls the OnDataSet hook, where subclasses read it. OnNavigatedTo registers
 * ViewCustomVuiCommands with the injected VuiViewService, and OnNavigatedFrom removes them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using Ninject;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Navigation;

namespace MIVEVEX.Xbox.UI
{
    public class CoreViewModel : ViewModelBase
    {

        private string currentVisualStateName;


        
        [Inject]
        public IVuiViewService VuiViewService { get; set; }

        public CoreViewModel()
            : base()
        {
            // Uses the default messenger, so messages sent here reach recipients registered on
            // that same shared instance.
            MessengerInstance = GalaSoft.MvvmLight.Messaging.Messenger.Default;
        }



        public string CurrentVisualStateName
        {
            get { return this.currentVisualStateName; }
            // The field only changes when the queued action runs, so until then the getter returns
            // the previous value.
            set
            {
                this.BeginInvokeAtEndOfQueue(() =>
                {
                    this.currentVisualStateName = value;
                    this.RaisePropertyChanged("CurrentVisualStateName");
                });
            }
        }



        private object data = null;
        public object Data
        {
            get { return this.data; }
            set
            {
                this.data = value;
                this.RaisePropertyChanged("Data");
                // Called on every set, including null or an unchanged value, after the change
                // notice is raised.
                this.OnDataSet();
            }
        }

        public virtual void OnDataSet()
        {
        }

        public void BeginInvoke(Action actionToInvoke)
        {
            DispatcherHelper.BeginInvoke(actionToInvoke);
        }

        public void BeginInvokeAtEndOfQueue(Action actionToInvoke)
        {
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(actionToInvoke);
        }


        public virtual BackAction BackActionValue
        {
            get { return BackAction.NavigateBack; }
        }

        public virtual NavigationItemType LegendType
        {
            get { return NavigationItemType.Default; }
        }


        public List<KeyValuePair<string, ICommand>> ViewCustomVuiCommands { get; protected set; }

        public virtual void OnNavigatedTo()
        {
            VuiViewService.AddAllCustomVuiCommands(ViewCustomVuiCommands);
        }

        public virtual void OnNavigatedFrom()
        {
            VuiViewService.RemoveAllCustomVuiCommands();
        }
    }
}
