using System.Windows.Controls;

namespace MIVEVEX.Xbox.Controls.MasterPage
{
    /// <summary>
    /// On-screen keyboard that the page opens and closes; Text holds what was typed.
    /// </summary>
    public class RuneKeyboard : Control
    {
        public bool IsOpen { get; set; }

        public string Text { get; set; }
    }
}
