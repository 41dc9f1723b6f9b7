using System.Windows.Controls;
using System.Windows.Input;

namespace MIVEVEX.Xbox.Controls.GridLayout
{
    /// <summary>
    /// Tile grid whose first tile is the grid's own custom tile, followed by seven item tiles. Pressing
    /// A while the custom tile (the grid itself) holds focus runs CustomCommand.
    /// </summary>
    public class CustomAndSevenGrid : ItemsControl
    {
        public CustomAndSevenGrid()
        {
            this.IsTabStop = true;
            this.GamePadButtonDown += this.OnGamePadButtonDown;
        }

        public ICommand CustomCommand { get; set; }

        private void OnGamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            if (e.Button == GamePadButton.A && FocusManager.GetFocusedElement() == this && this.CustomCommand != null)
            {
                e.Handled = true;
                this.CustomCommand.Execute(null);
            }
        }
    }
}
