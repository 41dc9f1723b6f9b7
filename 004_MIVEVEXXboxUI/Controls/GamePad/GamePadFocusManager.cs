using System.Windows.Controls;

namespace MIVEVEX.Xbox.Controls.GamePad
{
    /// <summary>
    /// Moves gamepad focus between controls.
    /// </summary>
    public static class GamePadFocusManager
    {
        public static void FocusOn(Control childControl)
        {
            childControl.Focus();
        }
    }
}
