// Stand-in for the namespace Microsoft.SilverlightMediaFramework.Utilities.Extensions (media player framework), which the code names only in using lines.
namespace Microsoft.SilverlightMediaFramework.Utilities.Extensions
{
	internal class ExtensionsNamespacePlaceholder
	{
	}
}
