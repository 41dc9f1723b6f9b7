// Stand-in for the Silverlight runtime's System.Windows.Media: VisualTreeHelper over the stand-in's
// plain element tree (see System.Windows.cs), and the opaque image/transform base types.
// Nothing is rendered.
namespace System.Windows.Media
{
	public static class VisualTreeHelper
	{
		public static int GetChildrenCount(DependencyObject reference)
		{
			UIElement element = reference as UIElement;
			return element == null ? 0 : element.VisualChildren.Count;
		}

		public static DependencyObject GetChild(DependencyObject reference, int childIndex)
		{
			return ((UIElement)reference).VisualChildren[childIndex];
		}

		public static DependencyObject GetParent(DependencyObject reference)
		{
			UIElement element = reference as UIElement;
			return element == null ? null : element.VisualParent;
		}
	}

	public enum Stretch
	{
		UniformToFill
	}

	public abstract class ImageSource : DependencyObject
	{
	}

	public class Transform : DependencyObject
	{
	}
}
