// Stand-in for the media player framework's plugin primitives (Microsoft.SilverlightMediaFramework.Plugins.Primitives):
// the player states and the delivery methods of a playlist item.
namespace Microsoft.SilverlightMediaFramework.Plugins.Primitives
{
	public enum MediaPluginState
	{
		Stopped,
		Buffering,
		Playing
	}

	public enum DeliveryMethods
	{
		ProgressiveDownload,
		AdaptiveStreaming
	}
}
