using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MIVEVEX.Xbox.Controls.MasterPage
{
    /// <summary>
    /// On-screen keyboard that the page opens and closes; Text holds what was typed, which the console's
    /// keyboard types into it while it holds the focus.
    /// </summary>
    public class RuneKeyboard : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(RuneKeyboard), new PropertyMetadata(null));

        public RuneKeyboard()
        {
            this.IsTabStop = true;
            this.TextInput += this.OnTextInput;
        }

        public bool IsOpen { get; set; }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        private void OnTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = true;
            this.Text += e.Text;
        }
    }
}
