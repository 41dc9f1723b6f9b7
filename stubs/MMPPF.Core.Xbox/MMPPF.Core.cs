// Stand-in for the namespace MMPPF.Core (Xbox media player framework), which the code names only in using lines.
namespace MMPPF.Core
{
	internal class CoreNamespacePlaceholder
	{
	}
}
