/*
 * Modal prompt view model that records whether usage data may be sent, then signals that user
 * setup is finished. Both commands go through RedirectToPage and differ only in the stored value.
 * BackActionValue is None.
 */
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Logging;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using GalaSoft.MvvmLight.Command;
using Ninject;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.UI.UsageSetting
{
    public class UsageSettingViewModel : CoreViewModel
    {
        #region Injected properties

        [Inject]
        public IUserSettingsDataRepository UserSettingsDataRepository { get; set; }

        #endregion

        #region Properties

        public ICommand AllowUsageDataCommand
        {
            get
            {
                // A new command is created on each read of the property, and it always passes
                // true.
                return new RelayCommand(() =>
                {
                    RedirectToPage(true);
                });
            }
        }

        public ICommand DontAllowUsageDataCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    RedirectToPage(false);
                });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The choice is written to the repository before UserInitializedMessage is sent, so
        /// handlers of that message can read the new SendUsageData value.
        /// </summary>
        private void RedirectToPage(bool usageSetting)
        {
            UserSettingsDataRepository.SendUsageData = usageSetting;

            MessengerInstance.Send<UserInitializedMessage>(new UserInitializedMessage());
        }

        public override NavigationItemType LegendType
        {
            get
            {
                return NavigationItemType.ModalDialog;
            }
        }

        public override MIVEVEX.Xbox.Services.Navigation.BackAction BackActionValue
        {
            get
            {
                return MIVEVEX.Xbox.Services.Navigation.BackAction.None;
            }
        }

        #endregion
    }
}
