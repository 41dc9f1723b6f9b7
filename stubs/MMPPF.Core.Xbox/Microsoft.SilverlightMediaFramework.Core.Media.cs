// Stand-in for the media player framework's playlist entry (Microsoft.SilverlightMediaFramework.Core.Media).
// The player sets Duration when it opens the item.
namespace Microsoft.SilverlightMediaFramework.Core.Media
{
	using System;
	using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
	using Microsoft.SilverlightMediaFramework.Utilities.Metadata;

	public class PlaylistItem
	{
		public Uri MediaSource { get; set; }

		public string MediaAssetId { get; set; }

		public DeliveryMethods DeliveryMethod { get; set; }

		public string MediaType { get; set; }

		public TimeSpan? StartPosition { get; set; }

		public MetadataCollection CustomMetadata { get; set; }

		public TimeSpan? Duration { get; set; }
	}
}
