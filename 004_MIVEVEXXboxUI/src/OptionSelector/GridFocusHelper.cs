using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MIVEVEX.Xbox.UI.OptionSelector
{
    /// <summary>
    /// Gives gamepad focus to the first visible option button of the grid once the grid is loaded.
    /// </summary>
    public class GridFocusHelper
    {
        private readonly Grid grid;

        public GridFocusHelper(Grid grid)
        {
            this.grid = grid;
            grid.Loaded += this.OnGridLoaded;
        }

        private void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            Control first = this.grid.Children.OfType<Control>().FirstOrDefault(c => c.Visibility == Visibility.Visible);
            if (first != null)
            {
                first.Focus();
            }
        }
    }
}
