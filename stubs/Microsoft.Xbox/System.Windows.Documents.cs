// Stand-in for the Silverlight runtime namespace System.Windows.Documents, which the code names only in using lines.
namespace System.Windows.Documents
{
	internal class DocumentsNamespacePlaceholder
	{
	}
}
