/*
 * Loads the option selector layout and attaches a GridFocusHelper to its OptionGrid.
 */
using System.Windows;
using Microsoft.Xbox.Input;
namespace MIVEVEX.Xbox.UI.OptionSelector
{
    public partial class OptionSelectorView : CoreView
    {
        public OptionSelectorView()
        {
            InitializeComponent();
            new GridFocusHelper(OptionGrid);
        }
    }
}
