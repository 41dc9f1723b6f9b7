// Stand-in for the Xbox 360 SDK namespace Microsoft.Xbox.Social.Sharing, which the code names only in using lines.
namespace Microsoft.Xbox.Social.Sharing
{
	internal class SocialSharingNamespacePlaceholder
	{
	}
}
