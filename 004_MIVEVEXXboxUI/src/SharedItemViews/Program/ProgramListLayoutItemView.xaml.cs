/*
 * Code-behind for a program list-layout item view; it only loads its markup and adds no behaviour.
 */
namespace MIVEVEX.Xbox.UI.SharedItemViews.Program
{
	using System.Windows.Controls;
    using MIVEVEX.Xbox.Common.Enums;
    using MIVEVEX.Xbox.Common.Presentation;
    using MIVEVEX.Xbox.UI.Analytics;

    public partial class ProgramListLayoutItemView :CoreView
	{
		public ProgramListLayoutItemView()
		{
			this.InitializeComponent();
		}
	}
}
