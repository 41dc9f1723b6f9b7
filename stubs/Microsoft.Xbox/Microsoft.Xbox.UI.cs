// Stand-in for the Xbox 360 SDK namespace Microsoft.Xbox.UI, which the code names only in using lines.
namespace Microsoft.Xbox.UI
{
	internal class UINamespacePlaceholder
	{
	}
}
