/*
 * Modal sign-in view model in which the sign-in command opens the sign-in UI through the injected
 * ISignedInGamersProvider. Cancelling sends ApplicationShutdownMessage. The back action is set to
 * None and the legend marks the page as a modal dialog.
 */
using System.Windows.Input;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.SignedInGamers;
using MIVEVEX.Xbox.Services.XboxAuthorization;
using Ninject;
using GalaSoft.MvvmLight.Command;
using System;
using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.UI.SignIn
{
    public class SignInViewModel : CoreViewModel
    {
        [Inject]
        public IAuthenticationService AuthenticationService { get; set; }

        public override void OnDataSet()
        {
            base.OnDataSet();
        }


        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }


        public ICommand SignInCommand
        {
            get
            {
                return new RelayCommand(SignInUser);
            }
        }

        private void SignInUser()
        {
            // If the guide is visible, the press is dropped rather than queued; the user must
            // press again once it closes.
            if (!NuiGuideHelper.GuideIsVisible())
            {
                SignedInGamersProvider.ShowSignIn();
            }
        }

        public ICommand CancelSignInCommand
        {
            get
            {
                // Cancelling sign-in shuts the application down through whatever handles
                // ApplicationShutdownMessage.
                return new RelayCommand(() => MessengerInstance.Send(new ApplicationShutdownMessage()));
            }
        }


        #region Overrides for Legend/Back Action Setting

        public override BackAction BackActionValue
        {
            get
            {
                return BackAction.None;
            }
        }

        public override NavigationItemType LegendType
        {
            get
            {
                return NavigationItemType.ModalDialog;
            }
        }

        #endregion
    }
}
