/*
 * Code-behind for the search history page, declared as SearchView. The constructor only loads its
 * XAML.
 */
using MIVEVEX.Xbox.Controls.GridLayout;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.SearchHistory
{
    public partial class SearchView: CoreView
    {
        public SearchView()
        {
            InitializeComponent();
        }
    }
}
