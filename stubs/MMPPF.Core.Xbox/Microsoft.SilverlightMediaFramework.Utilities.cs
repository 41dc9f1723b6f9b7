// Stand-in for the namespace Microsoft.SilverlightMediaFramework.Utilities (media player framework), which the code names only in using lines.
namespace Microsoft.SilverlightMediaFramework.Utilities
{
	internal class UtilitiesNamespacePlaceholder
	{
	}
}
