/*
 * Code-behind for the authentication page; it loads its XAML and replaces navigation-arrival
 * handling with an empty body, so arriving moves no focus.
 */
using System.Windows.Navigation;
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.UI.Authentication
{
    public partial class AuthenticationView : CoreView
    {
        public AuthenticationView()
        {
            InitializeComponent();
        }

        #region Overrides of Control

        // Override OnNavigatedTo 
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // should not Set Focus to PivotItem.
        }


        #endregion
    }
}
