/*
 * View model for the screen shown after an account association succeeds. Continue sends a
 * user-initialized message, the legend treats this screen as an endpoint, and back exits the app.
 */
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Navigation;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace MIVEVEX.Xbox.UI.SignInAssociate
{
    public class AssociateSucceededViewModel : CoreViewModel, IRefAppNavigationItem
    {
        public ICommand ContinueCommand
        {
            get { return new RelayCommand(() => MessengerInstance.Send(new Services.Messages.UserInitializedMessage())); }
        }

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.Endpoint; }
        }

        public override BackAction BackActionValue
        {
            get { return BackAction.ExitApp; }
        }
    }
}
