// Stand-in for the Xbox 360 SDK namespace Microsoft.Xbox.Storage, which the code names only in using lines.
namespace Microsoft.Xbox.Storage
{
	internal class StorageNamespacePlaceholder
	{
	}
}
