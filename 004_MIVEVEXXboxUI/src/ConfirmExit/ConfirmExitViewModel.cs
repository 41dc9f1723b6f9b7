/*
 * View model for a modal exit-confirmation dialog. Its two commands only broadcast messages
 * through MessengerInstance: a shutdown request on continue and a back-navigation request on
 * cancel. Whatever receives those messages decides the reaction.
 */
namespace MIVEVEX.Xbox.UI.ConfirmExit
{
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using MIVEVEX.Xbox.Services.Messages;
    using MIVEVEX.Xbox.Services.Navigation;

    public class ConfirmExitViewModel : CoreViewModel, IRefAppNavigationItem
    {
        public ICommand ContinueCommand
        {
            get
            {
                // Each read of the property returns a new RelayCommand with no CanExecute, so the
                // command is always enabled.
                return new RelayCommand(() => 
                    {
                        this.MessengerInstance.Send(new ApplicationShutdownMessage());
                    });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        this.MessengerInstance.Send(new NavigateBackMessage());
                    });
            }
        }

        public override NavigationItemType LegendType
        {
            get
            {
                return NavigationItemType.ModalDialog;
            }
        }
    }
}
