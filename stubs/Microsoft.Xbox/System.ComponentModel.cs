// Stand-in for Silverlight's System.ComponentModel.DesignerProperties: the app never runs in a
// design tool here.
namespace System.ComponentModel
{
	public static class DesignerProperties
	{
		public static bool IsInDesignTool
		{
			get { return false; }
		}
	}
}
