// Stand-in for the Silverlight runtime namespace System.Windows.Controls.Primitives, which the code names only in using lines.
namespace System.Windows.Controls.Primitives
{
	internal class PrimitivesNamespacePlaceholder
	{
	}
}
