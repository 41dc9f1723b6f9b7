using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MIVEVEX.Xbox.Controls.MasterPage
{
    /// <summary>
    /// The page's top bar. Pressing A on it presses its search button, which raises SearchButtonClick.
    /// </summary>
    public class TopBar : Control
    {
        public TopBar()
        {
            this.IsTabStop = true;
            this.GamePadButtonDown += this.OnGamePadButtonDown;
        }

        public event RoutedEventHandler SearchButtonClick;

        private void OnGamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            if (e.Button == GamePadButton.A && this.SearchButtonClick != null)
            {
                e.Handled = true;
                this.SearchButtonClick(this, new RoutedEventArgs());
            }
        }
    }
}
