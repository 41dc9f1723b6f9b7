/*
 * View model for a series pivot page that exposes the SeriesModel passed as navigation data. Back
 * exits the app when the app was started through a deep link.
 */
using Ninject;
using MIVEVEX.Xbox.Models.Enums;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.DeepLinking;
using MIVEVEX.Xbox.Services.Navigation;

namespace MIVEVEX.Xbox.UI.SeriesPivot
{
    public class SeriesPivotViewModel : CoreViewModel
    {
        #region properties

        [Inject]
        public IDeepLinkLaunchService LaunchService { get; set; }
        #endregion
        public override void OnDataSet()
        {
            // Data of any other type sets SeriesModel to null.
            this.SeriesModel = this.Data as SeriesModel;
        }

        private SeriesModel seriesModel = null;
        public SeriesModel SeriesModel
        {
            get
            {
                return seriesModel;
            }
            set
            {
                seriesModel = value;
                RaisePropertyChanged("SeriesModel");
            }
        }

        public override BackAction BackActionValue
        {
            get
            {
                // Checked on every read, so the result follows the launch service's current flag.
                if (this.LaunchService.IsApplicationLaunchedDeepLinked)
                {
                    return BackAction.ExitApp;
                }

                return BackAction.NavigateBack;
            }
        }
    }
}
