// Stand-in for the Silverlight runtime's System.Windows.Shapes: the shapes the views' XAML names, as
// plain elements of the tree. Nothing is drawn.
namespace System.Windows.Shapes
{
	public abstract class Shape : FrameworkElement
	{
	}

	public class Rectangle : Shape
	{
	}

	public class Path : Shape
	{
	}
}
