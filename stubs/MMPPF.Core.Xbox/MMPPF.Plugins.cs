// Stand-in for the namespace MMPPF.Plugins (Xbox media player framework), which the code names only in using lines.
namespace MMPPF.Plugins
{
	internal class PluginsNamespacePlaceholder
	{
	}
}
