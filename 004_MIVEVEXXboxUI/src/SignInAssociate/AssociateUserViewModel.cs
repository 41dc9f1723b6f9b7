/*
 * Collects a username and password and asks the injected authentication service to associate them
 * with the active user. OnDataSet clears both fields and returns to BaseState. LiveSignIn enters
 * LoggingInState and rejects empty input at once; otherwise it hands the credentials to
 * AssociateActiveUser, whose callback queues the outcome through DispatcherHelper before showing a
 * validation message or navigating to the success page. Cancel goes to the exit-confirmation page,
 * and the page reports itself as an endpoint whose back action exits the app.
 */
using System;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common.Enums;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Common.ViewModel;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using System.Windows.Input;
using MIVEVEX.Xbox.Services.XboxAuthorization;
using Ninject;
using MIVEVEX.Xbox.Services.SignedInGamers;

namespace MIVEVEX.Xbox.UI.SignInAssociate
{
    public class AssociateUserViewModel : CoreViewModel, IRefAppNavigationItem
    {
        public const string LoggingInState = "LoggingInState";
        public const string InvalidLoginState = "InvalidLoginState";

        #region Consturctor
        public AssociateUserViewModel()
        {

        }

        #endregion

        #region Public Properties

        [Inject]
        public IAuthenticationService AuthenticationService { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }


        string userName = string.Empty;

        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged("UserName");
            }
        }


        string password = string.Empty;

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        #endregion

        /// <summary>
        /// Runs each time data is set, so a return to this page starts with empty fields and no
        /// error state.
        /// </summary>
        public override void OnDataSet()
        {
            UserName = string.Empty;
            Password = string.Empty;

            CurrentVisualStateName = "BaseState";
            base.OnDataSet();
        }

        string validationMessage;
        public string ValidationMessage
        {
            get
            {
                return validationMessage;
            }
            set
            {
                validationMessage = value;
                RaisePropertyChanged("ValidationMessage");
            }
        }

        #region Commands

        /// <summary>
        /// Each read builds a new command with no CanExecute check; validation happens inside
        /// LiveSignIn.
        /// </summary>
        public ICommand LiveSignInCommand
        {
            get
            {
                return new RelayCommand(LiveSignIn);
            }
        }

        public ICommand CancelSignInCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    MessengerInstance.Send(new NavigateToMessage(Pages.ConfirmExitPage));
                });
            }
        }

        private void LiveSignIn()
        {
           // Set before validation, so empty input passes through LoggingInState and lands in
           // InvalidLoginState within the same call.
           CurrentVisualStateName = LoggingInState;
         
           // Whitespace-only values pass this check and go on to the service.
           if (String.IsNullOrEmpty(UserName) || String.IsNullOrEmpty(Password))
            {
                ValidationMessage = Localization.GetByLocalizationKey("LiveSignInValidationNotEmtpy");
                CurrentVisualStateName = InvalidLoginState;
            }
            else
            {
                AuthenticationService.AssociateActiveUser(UserName, Password, LiveSignInCompleted);
            }
        }


        /// <summary>
        /// A status without a case here leaves the view in LoggingInState and keeps the old
        /// message.
        /// </summary>
        private void LiveSignInCompleted(AssociationResultsStatus associationResultsStatus)
        {

            DispatcherHelper.BeginInvoke(() =>
            {
                switch (associationResultsStatus)
                {
                    case AssociationResultsStatus.Success:
                        {
                            // Success is the only outcome that leaves this page; every other
                            // handled case shows a message and InvalidLoginState.
                            MessengerInstance.Send(new NavigateToMessage(Pages.AssociateSucceededPage));
                            CurrentVisualStateName = "BaseState";
                        }
                        break;
                    case AssociationResultsStatus.InvalidUserName:
                        {
                            ValidationMessage = Localization.GetByLocalizationKey("LiveSignInValidationBadUsername");
                            CurrentVisualStateName = InvalidLoginState;
                        }
                        break;
                    case AssociationResultsStatus.InvalidUserNamePassword:
                        {
                            ValidationMessage = Localization.GetByLocalizationKey("LiveSignInValidationBadCombo");
                            CurrentVisualStateName = InvalidLoginState;
                        }
                        break;
                    // An already-associated connection shows the same message as a bad password.
                    case AssociationResultsStatus.SocialConnectionAlreadyAssociated:
                        {
                            ValidationMessage = Localization.GetByLocalizationKey("LiveSignInValidationBadCombo");
                            CurrentVisualStateName = InvalidLoginState;
                        }
                        break;
                    // A token failure shows the general server-error text instead of a credential
                    // message.
                    case AssociationResultsStatus.UnableToRetrieveApplicationToken:
                        {
                            ValidationMessage = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage");
                            CurrentVisualStateName = InvalidLoginState;
                        }
                        break;
                }
            });

        }
        #endregion




        #region IRefAppNavigationItem Members

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.Endpoint; }
        }

        /// <summary>
        /// Back from this page is reported as ExitApp rather than as a return to an earlier page.
        /// </summary>
        public override BackAction BackActionValue
        {
            get
            {
                return BackAction.ExitApp;
            }
        }

        #endregion


    }
}
