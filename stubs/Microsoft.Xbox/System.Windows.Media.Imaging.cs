// Stand-in for the Silverlight runtime's System.Windows.Media.Imaging. Nothing is downloaded or
// decoded (no run reaches an image host): setting BitmapImage.UriSource raises ImageOpened once on
// the UI thread. WriteableBitmap "renders" an element as blank pixels of that element's size.
namespace System.Windows.Media.Imaging
{
	public enum BitmapCreateOptions
	{
		None
	}

	public abstract class BitmapSource : ImageSource
	{
		public int PixelWidth { get; protected set; }

		public int PixelHeight { get; protected set; }
	}

	public class BitmapImage : BitmapSource
	{
		private Uri uriSource;

		public BitmapCreateOptions CreateOptions { get; set; }

		public Uri UriSource
		{
			get
			{
				return this.uriSource;
			}
			set
			{
				this.uriSource = value;
				if (value != null)
				{
					Deployment.Current.Dispatcher.BeginInvoke(() =>
					{
						if (this.ImageOpened != null)
						{
							this.ImageOpened(this, new RoutedEventArgs());
						}
					});
				}
			}
		}

		public event EventHandler<RoutedEventArgs> ImageOpened;
	}

	public class WriteableBitmap : BitmapSource
	{
		public WriteableBitmap(UIElement element, Transform transform)
		{
			FrameworkElement frameworkElement = (FrameworkElement)element;
			this.PixelWidth = double.IsNaN(frameworkElement.Width) ? 0 : (int)frameworkElement.Width;
			this.PixelHeight = double.IsNaN(frameworkElement.Height) ? 0 : (int)frameworkElement.Height;
			this.Pixels = new int[this.PixelWidth * this.PixelHeight];
		}

		public int[] Pixels { get; private set; }
	}
}
