// Stand-in for the media player framework's ad source type (Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising).
namespace Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising
{
	public interface IAdSource
	{
	}
}
