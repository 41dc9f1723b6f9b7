/*
 * View model for the live pivot page: it supplies the address of the sponsored background and
 * decides what the back button does, based on how the app was launched.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.DeepLinking;
using Ninject;

namespace MIVEVEX.Xbox.UI.Live
{
    public class LivePivotViewModel : CoreViewModel
    {
        [Inject]
        public IDeepLinkLaunchService LaunchService { get; set; }

        public override void OnDataSet()
        {
            base.OnDataSet();

            // An address that is already non-empty is kept; only an empty or null one falls back
            // to the configured live background. This check runs after the base data handling.
            if(string.IsNullOrEmpty(SponsoredBackgroundUrl))
            {
                 SponsoredBackgroundUrl = Settings.BackgroundLiveUri;
            }
        }

        private string sponsoredBackgroundUrl;
        public string SponsoredBackgroundUrl
        {
            get { return sponsoredBackgroundUrl; }
            set
            {
                sponsoredBackgroundUrl = value;
                RaisePropertyChanged("SponsoredBackgroundUrl");
            }
        }

        public override BackAction BackActionValue
        {
            // Back navigates only when the app was started through a deep link; otherwise back
            // does nothing on this page.
            get { return LaunchService.IsApplicationLaunchedDeepLinked ? BackAction.NavigateBack : BackAction.None; }
        }
    }
}
