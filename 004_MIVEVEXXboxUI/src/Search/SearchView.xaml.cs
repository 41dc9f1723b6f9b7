using System.Windows;
using System.Windows.Input;
using MIVEVEX.Xbox.Controls.MasterPage;
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.UI.Search
{
    public partial class SearchView : CoreView
    {
        public SearchView()
        {
            InitializeComponent();

            // The gamepad button toggles the keyboard, while the top bar search button only ever
            // opens it.
            GamePadButtonDown += OnGamePadButtonDown;
            TopBar.SearchButtonClick += OnSearchButtonClick;
        }

        // On Gamepad button down. Specifically for the Search Button Press to bring up the representative keyboard 
        private void OnGamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            // On one of the two types of search button presses...
            if (e.Button == (GamePadButton)13)
            {
                // ...toggle the keyboard search control...
                RuneControl.IsOpen = !RuneControl.IsOpen;
                // ...if there are no search results...
                if ( SearchList.Items.Count == 0)
                {
                    // ...set focus on the keyboard.
                    RuneControl.Focus();
                    // Even when the press closes the keyboard, focus still moves to the keyboard
                    // or to the results list.
                    e.Handled = true;
                    return;
                }
                // if we have results...
                SearchList.Focus();
                //...set focus on the results (and handle for good measure)
                
                e.Handled = true;
            }

        }

        // On Search Button Click, bring up representative keyboard also
        private void OnSearchButtonClick(object sender, RoutedEventArgs e)
        {
            // This sets IsOpen rather than toggling it, so repeated clicks leave the keyboard
            // open.
            RuneControl.IsOpen = true;
        }
      
    }
}
