/*
 * Modal dialog view model that shows a title and up to nine option strings, then reports the
 * chosen one and navigates back. OnDataSet takes an OptionSelectorData from Data and copies its
 * title and options into the OptionOneItem to OptionNineItem properties. It also picks a visual
 * state named after the option count. An option button passes its text to the data's
 * NotificationCallback and then sends NavigateBackMessage; the back button only sends
 * NavigateBackMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;

namespace MIVEVEX.Xbox.UI.OptionSelector
{
    public class OptionSelectorViewModel : CoreViewModel
    {
        /// <summary>
        /// Kept after OnDataSet so OptionButtonClicked can reach the callback of the data set last.
        /// </summary>
        private OptionSelectorData optionSelectorData = null;
        private IList<string> itemsSource = null;

        /// <summary>
        /// Indexed by option count, so the order must run from zero to nine; the ten entries cover
        /// counts 0 through 9.
        /// </summary>
        private readonly string[] visualStateNames =
        {
            "NoOptionsState",
            "OneOptionState",
            "TwoOptionsState",
            "ThreeOptionsState",
            "FourOptionsState",
            "FiveOptionsState",
            "SixOptionsState",
            "SevenOptionsState",
            "EightOptionsState",
            "NineOptionsState"
        };


        public override void OnDataSet()
        {
            base.OnDataSet();
            // Data that is not OptionSelectorData leaves the field null; the title and items keep
            // their previous values.
            optionSelectorData = Data as OptionSelectorData;

            // When Data is OptionSelectorData, Options replaces itemsSource even if it is null;
            // the slots then stay as they were and the state becomes NoOptionsState.
            if (optionSelectorData != null)
            {
                this.OptionTitle = optionSelectorData.Title;
                itemsSource = optionSelectorData.Options;
            }

            // The slots are filled before the state changes; the state name itself is applied
            // later through the dispatcher queue in CurrentVisualStateName.
            UpdateItemsSourceBindings();
            UpdateVisualState();
        }

        private void UpdateVisualState()
        {
            // Counts past the last index are clamped: 12 options give Min(12, 9) = 9 and
            // "NineOptionsState", while a null list gives 0 and "NoOptionsState".
            int maxVisuals = visualStateNames.Length - 1;
            int numberOfVisuals = (itemsSource == null) ? 0 : Math.Min(itemsSource.Count, maxVisuals);
            this.CurrentVisualStateName = visualStateNames[numberOfVisuals];
        }

        /// <summary>
        /// Fills one slot per option, up to nine, and never clears slots past the list's count. A
        /// shorter list after a longer one therefore leaves the earlier strings in the higher
        /// slots. With three options only OptionOneItem to OptionThreeItem are set, and a tenth or
        /// later option is copied to no slot.
        /// </summary>
        private void UpdateItemsSourceBindings()
        {
            if (itemsSource == null)
            {
                return;
            }

            if (itemsSource.Count >= 1)
            {
                this.OptionOneItem = itemsSource[0];
            }

            if (itemsSource.Count >= 2)
            {
                this.OptionTwoItem = itemsSource[1];
            }

            if (itemsSource.Count >= 3)
            {
                this.OptionThreeItem = itemsSource[2];
            }

            if (itemsSource.Count >= 4)
            {
                this.OptionFourItem = itemsSource[3];
            }

            if (itemsSource.Count >= 5)
            {
                this.OptionFiveItem = itemsSource[4];
            }

            if (itemsSource.Count >= 6)
            {
                this.OptionSixItem = itemsSource[5];
            }

            if (itemsSource.Count >= 7)
            {
                this.OptionSevenItem = itemsSource[6];
            }

            if (itemsSource.Count >= 8)
            {
                this.OptionEightItem = itemsSource[7];
            }

            if (itemsSource.Count >= 9)
            {
                this.OptionNineItem = itemsSource[8];
            }
        }

        /// <summary>
        /// A new RelayCommand is built on every read, and it takes the option text as its string
        /// parameter.
        /// </summary>
        public ICommand OptionButtonClicked
        {
            get
            {
                return new RelayCommand<string>((string selectedOptionText) =>
                {
                    // The callback is optional; navigation back happens whether or not it is set,
                    // and only after it returns.
                    if ((optionSelectorData != null) && (optionSelectorData.NotificationCallback != null))
                    {
                        optionSelectorData.NotificationCallback.Invoke(selectedOptionText);
                    }

                    MessengerInstance.Send(new NavigateBackMessage());
                });
            }
        }

       


        public ICommand BackButtonClicked
        {
            get
            {
                // Back closes the dialog without calling NotificationCallback, so the caller
                // receives no selection.
                return new RelayCommand(() => MessengerInstance.Send(new NavigateBackMessage()));
            }
        }

        #region Overrides for Legend/Back Action Setting

        /// <summary>
        /// Marks the page as a modal dialog, while BackActionValue keeps the base NavigateBack.
        /// </summary>
        public override NavigationItemType LegendType
        {
            get
            {
                return NavigationItemType.ModalDialog;
            }
        }

        #endregion

        #region Option Strings
        /// <summary>
        /// Each option property raises its own change notice on every set, even when the value is
        /// unchanged.
        /// </summary>
        private string optionTitle = null;
        public string OptionTitle
        {
            get
            {
                return optionTitle;
            }
            set
            {
                optionTitle = value;
                RaisePropertyChanged("OptionTitle");
            }
        }


        private string optionOneItem = null;
        public string OptionOneItem
        {
            get
            {
                return optionOneItem;
            }
            set
            {
                optionOneItem = value;
                RaisePropertyChanged("OptionOneItem");
            }
        }

        private string optionTwoItem = null;
        public string OptionTwoItem
        {
            get
            {
                return optionTwoItem;
            }
            set
            {
                optionTwoItem = value;
                RaisePropertyChanged("OptionTwoItem");
            }
        }

        private string optionThreeItem = null;
        public string OptionThreeItem
        {
            get
            {
                return optionThreeItem;
            }
            set
            {
                optionThreeItem = value;
                RaisePropertyChanged("OptionThreeItem");
            }
        }

        private string optionFourItem = null;
        public string OptionFourItem
        {
            get
            {
                return optionFourItem;
            }
            set
            {
                optionFourItem = value;
                RaisePropertyChanged("OptionFourItem");
            }
        }

        private string optionFiveItem = null;
        public string OptionFiveItem
        {
            get
            {
                return optionFiveItem;
            }
            set
            {
                optionFiveItem = value;
                RaisePropertyChanged("OptionFiveItem");
            }
        }

        private string optionSixItem = null;
        public string OptionSixItem
        {
            get
            {
                return optionSixItem;
            }
            set
            {
                optionSixItem = value;
                RaisePropertyChanged("OptionSixItem");
            }
        }

        private string optionSevenItem = null;
        public string OptionSevenItem
        {
            get
            {
                return optionSevenItem;
            }
            set
            {
                optionSevenItem = value;
                RaisePropertyChanged("OptionSevenItem");
            }
        }

        private string optionEightItem = null;
        public string OptionEightItem
        {
            get
            {
                return optionEightItem;
            }
            set
            {
                optionEightItem = value;
                RaisePropertyChanged("OptionEightItem");
            }
        }

        private string optionNineItem = null;
        public string OptionNineItem
        {
            get
            {
                return optionNineItem;
            }
            set
            {
                optionNineItem = value;
                RaisePropertyChanged("OptionNineItem");
            }
        }
        #endregion
    }
}
