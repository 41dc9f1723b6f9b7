// Stand-in for the namespace MMPPF.Services.XboxServices (Xbox media player framework), which the code names only in using lines.
namespace MMPPF.Services.XboxServices
{
	internal class XboxServicesNamespacePlaceholder
	{
	}
}
