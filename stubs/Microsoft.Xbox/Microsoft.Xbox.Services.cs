// Stand-in for the Xbox 360 SDK namespace Microsoft.Xbox.Services, which the code names only in using lines.
namespace Microsoft.Xbox.Services
{
	internal class ServicesNamespacePlaceholder
	{
	}
}
