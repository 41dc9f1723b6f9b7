using System.Windows.Controls;

namespace MIVEVEX.Xbox.Controls.GridLayout
{
    /// <summary>
    /// Tile grid of four columns and two rows showing its items.
    /// </summary>
    public class FourByTwoGrid : ItemsControl
    {
    }
}
