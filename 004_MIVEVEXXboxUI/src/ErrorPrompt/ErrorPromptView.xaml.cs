/*
 * Code-behind for the error prompt page. The constructor only loads the XAML.
 */
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MMPPF.Core;
using MMPPF.Plugins;

namespace MIVEVEX.Xbox.UI.ErrorPrompt
{
    public partial class ErrorPromptView : CoreView
    {
        public ErrorPromptView()
        {
            InitializeComponent();
        }
    }
}
