// Stand-in for the namespace Microsoft.SilverlightMediaFramework.Plugins.ClosedCaptions (media player framework), which the code names only in using lines.
namespace Microsoft.SilverlightMediaFramework.Plugins.ClosedCaptions
{
	internal class ClosedCaptionsNamespacePlaceholder
	{
	}
}
