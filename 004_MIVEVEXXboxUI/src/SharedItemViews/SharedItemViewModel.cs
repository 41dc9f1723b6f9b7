/*
 * Base class for item view models that gives each one a button style. On the first get, when no
 * style has been set, the style is read from the application's XBoxButtonStyle resource.
 */
using System.Windows;

namespace MIVEVEX.Xbox.UI.SharedItemViews
{
    public class SharedItemViewModel : CoreViewModel
    {
        private Style buttonStyle;

        public Style ButtonStyle
        {
            get
            {
                if (buttonStyle == null)
                {
                    // If the resource is missing or is not a Style, this stays null and the lookup
                    // is repeated on every get.
                    buttonStyle = Application.Current.Resources["XBoxButtonStyle"] as Style;
                }

                return buttonStyle;
            }
            set
            {
                buttonStyle = value;
                RaisePropertyChanged("ButtonStyle");
            }
        }
    }
}
