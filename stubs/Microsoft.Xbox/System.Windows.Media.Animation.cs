// Stand-in for the Silverlight runtime namespace System.Windows.Media.Animation, which the code names only in using lines.
namespace System.Windows.Media.Animation
{
	internal class AnimationNamespacePlaceholder
	{
	}
}
