// Stand-in for the Silverlight runtime namespace System.Windows.Ink, which the code names only in using lines.
namespace System.Windows.Ink
{
	internal class InkNamespacePlaceholder
	{
	}
}
