/*
 * View model for the home screen. Every OnDataSet call broadcasts browsing presence and fills the
 * sponsored background from Settings.BackgroundHomeUri when none is set yet. Back navigation from
 * here exits the app.
 */
namespace MIVEVEX.Xbox.UI.Home
{
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.Services.Navigation;
    using MIVEVEX.Xbox.Services.Presence;
    using Ninject;

	public class HomeViewModel : CoreViewModel
	{
        [Inject]
        public IPresenceService PresenceService { get; set; }

        private string sponsoredBackgroundUrl;
        public string SponsoredBackgroundUrl
        {
            get
            {
                return this.sponsoredBackgroundUrl; 
            }

            set
            {
                this.sponsoredBackgroundUrl = value;
                this.RaisePropertyChanged("SponsoredBackgroundUrl");
            }
        }

        public override void OnDataSet()
        {
            base.OnDataSet();

            this.PresenceService.BroadcastBrowsingPresence();

            // Only a null or empty URL is replaced, so a value set before this call survives it.
            if (string.IsNullOrEmpty(this.SponsoredBackgroundUrl))
            {
                this.SponsoredBackgroundUrl = MIVEVEX.Xbox.Common.Settings.BackgroundHomeUri;
            }
        }

        public override BackAction BackActionValue
        {
            get
            {
                return BackAction.ExitApp;
            }
        }

        public override NavigationItemType LegendType
        {
            get
            {
                return NavigationItemType.Home;
            }
        }
	}
}
