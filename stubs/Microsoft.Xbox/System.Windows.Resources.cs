// Stand-in for the Silverlight runtime's System.Windows.Resources: the stream of an application
// resource returned by Application.GetResourceStream.
namespace System.Windows.Resources
{
	using System.IO;

	public class StreamResourceInfo
	{
		public StreamResourceInfo(Stream stream)
		{
			this.Stream = stream;
		}

		public Stream Stream { get; private set; }
	}
}
