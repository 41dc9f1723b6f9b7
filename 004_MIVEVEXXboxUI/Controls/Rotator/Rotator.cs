using System.Windows.Controls;

namespace MIVEVEX.Xbox.Controls.Rotator
{
    /// <summary>
    /// Showcase that presents its items in turn.
    /// </summary>
    public class Rotator : ItemsControl
    {
    }
}
