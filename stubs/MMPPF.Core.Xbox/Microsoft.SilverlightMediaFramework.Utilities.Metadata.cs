// Stand-in for the media player framework's metadata list (Microsoft.SilverlightMediaFramework.Utilities.Metadata).
namespace Microsoft.SilverlightMediaFramework.Utilities.Metadata
{
	using System.Collections.ObjectModel;

	public class MetadataItem
	{
		public string Key { get; set; }

		public object Value { get; set; }
	}

	public class MetadataCollection : Collection<MetadataItem>
	{
		public void Add(string key, object value)
		{
			this.Add(new MetadataItem { Key = key, Value = value });
		}
	}
}
