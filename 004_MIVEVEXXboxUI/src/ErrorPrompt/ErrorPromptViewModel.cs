/*
 * Drives an error prompt page. When its data is an ErrorData, the title and message are copied
 * into bindable properties, and the options value picks one of three visual states that set which
 * buttons show. The commands send navigation messages through the messenger: back for retry, or to
 * the confirm-exit or home page. Until retry runs, the back action reports ExitApp.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common.Exceptions;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;

namespace MIVEVEX.Xbox.UI.ErrorPrompt
{
    public class ErrorPromptViewModel : CoreViewModel
    {
        /// <summary>
        /// Names assigned to CurrentVisualStateName by SetButtonState, one for each button layout.
        /// </summary>
        public const string ExitButtonOnlyStateName = "ExitOnly";
        public const string ExitOrGoHomeStateName = "GoHomeOrExit";
        public const string ExitOrGoBackStateName = "BackOrExit";

        public override BackAction BackActionValue
        {
            get 
            {
                // isExitAppOnBack starts true and only RetryLastView clears it, so back exits the
                // app unless retry was chosen first.
                return isExitAppOnBack ? BackAction.ExitApp : base.BackActionValue;
            }
        }

        public override void OnDataSet()
        {
            // Data of any other type, or null, leaves the title, message and visual state
            // unchanged.
            var errorData = Data as ErrorData;
            if (errorData != null)
            {
                ErrorTitle = errorData.Title;
                ErrorMessage = errorData.Message;
                SetButtonState(errorData.ErrorOptionsProvided);
            }
        }

        /// <summary>
        /// An unrecognised option falls back to the back-or-exit layout, the same as RetryOrExitApplication.
        /// </summary>
        private void SetButtonState(ErrorOptions availableOptions)
        {
            switch (availableOptions)
            {
                case ErrorOptions.ExitApplication:
                    CurrentVisualStateName = ErrorPromptViewModel.ExitButtonOnlyStateName;
                    break;
                case ErrorOptions.ApplicationHomeOrExitApplication:
                    CurrentVisualStateName = ErrorPromptViewModel.ExitOrGoHomeStateName;
                    break;
                case ErrorOptions.RetryOrExitApplication:
                default:
                    CurrentVisualStateName = ErrorPromptViewModel.ExitOrGoBackStateName;
                    break;
            }
        }
        
        public string ErrorTitle
        {
            get { return errorTitle; }
            set
            {
                errorTitle = value;
                RaisePropertyChanged("ErrorTitle");
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        public ICommand RetryCommand
        {
            // Each get builds a new RelayCommand, and each one runs RetryLastView.
            get { return new RelayCommand(RetryLastView); }
        }

        public void RetryLastView()
        {
            // Cleared before the back message is sent, so any later back handling gets the base
            // back action instead of ExitApp.
            isExitAppOnBack = false;
            this.MessengerInstance.Send(new NavigateBackMessage());
        }

        public ICommand ExitCommand
        {
            get
            {
                // Exit goes through the confirm-exit page instead of closing the app here.
                return new RelayCommand(() =>
                                            {
                                                MessengerInstance.Send(new NavigateToMessage(Pages.ConfirmExitPage));
                                            });
            }
        }

        public ICommand GoHomeCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    MessengerInstance.Send(new NavigateToMessage(Pages.HomePage));
                });
            }
        }

        public override NavigationItemType LegendType
        {
            get
            {
                // Reports this page to the navigation legend as an endpoint.
                return NavigationItemType.Endpoint;
            }
        }

        private bool isExitAppOnBack = true;

        private string errorTitle;
        private string errorMessage;
    }
}
