// Stand-in for the Silverlight runtime's System.Windows.Controls: controls as nodes of the plain
// element tree (Content, Children and Items are the children), focus, and the navigation Frame/Page.
// Frame.Navigate(uri) takes "/Assembly;component/path/File.xaml[?query]", reads the root element's
// x:Class from that assembly's embedded XAML resource, creates that page (or reuses the cached one
// when its NavigationCacheMode is Enabled), fills NavigationContext.QueryString from the query,
// calls OnNavigatedFrom on the old page and OnNavigatedTo on the new one, sets Content, raises
// Navigated, then Loaded down the new page's tree. The journal keeps the addresses for GoBack.
// A new page's first button takes the focus, and A on a focused button runs its Command (given its
// CommandParameter when one is set or bound, else the press's InputModalityRoutedEventArgs). Only a
// Button or a TextBox is a focus stop (IsTabStop) unless a control sets it; a TextBox appends the text
// typed on it to its Text.
// ContentControl instantiates its ContentTemplate for non-element Content (the template's root gets
// the Content as DataContext); ItemsControl fills Items from ItemsSource (again on each collection
// change) and wraps each non-element item in the container GetContainerForItemOverride gives (a
// ContentControl with ItemTemplate unless overridden). Elements used only from XAML are plain
// property holders. Nothing is laid out or drawn.
namespace System.Windows.Controls
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Windows.Input;
	using System.Windows.Markup;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Navigation;

	public enum Orientation
	{
		Vertical,
		Horizontal
	}

	public class Control : FrameworkElement
	{
		public Control()
		{
			this.IsEnabled = true;
		}

		public bool IsEnabled { get; set; }

		public bool IsTabStop { get; set; }

		public bool Focus()
		{
			FocusManager.SetFocusedElement(this);
			return true;
		}
	}

	[ContentProperty("Content")]
	public class ContentControl : Control
	{
		private object content;

		private DataTemplate contentTemplate;

		private UIElement templateChild;

		private object templateContent;

		private DataTemplate templateUsed;

		public object Content
		{
			get
			{
				return this.content;
			}
			set
			{
				object oldContent = this.content;
				if (oldContent is UIElement)
				{
					this.DetachChild((UIElement)oldContent);
				}

				this.content = value;
				if (value is UIElement)
				{
					this.AttachChild((UIElement)value);
				}

				this.OnContentChanged(oldContent, value);
				this.ApplyContentTemplate();
			}
		}

		public DataTemplate ContentTemplate
		{
			get
			{
				return this.contentTemplate;
			}
			set
			{
				this.contentTemplate = value;
				this.ApplyContentTemplate();
			}
		}

		protected virtual void OnContentChanged(object oldContent, object newContent)
		{
		}

		private void ApplyContentTemplate()
		{
			if (this.templateChild != null && (this.templateContent != this.content || this.templateUsed != this.contentTemplate))
			{
				this.DetachChild(this.templateChild);
				this.templateChild = null;
			}

			if (this.templateChild == null && this.contentTemplate != null && this.content != null && !(this.content is UIElement))
			{
				FrameworkElement child = (FrameworkElement)this.contentTemplate.LoadContent();
				child.DataContext = this.content;
				this.templateChild = child;
				this.templateContent = this.content;
				this.templateUsed = this.contentTemplate;
				this.AttachChild(child);
			}
		}
	}

	public class Button : ContentControl
	{
		private object commandParameter;

		private bool hasCommandParameter;

		public Button()
		{
			this.IsTabStop = true;

			// A on a focused button presses it; with no CommandParameter set or bound the command gets
			// the press's input-modality arguments (the controller of player one).
			this.GamePadButtonDown += (sender, e) =>
			{
				if (e.Button == GamePadButton.A && this.Command != null)
				{
					this.Command.Execute(this.hasCommandParameter ? this.CommandParameter : new InputModalityRoutedEventArgs(InputModality.Gamepad, new UserInformation(0, 0)));
					e.Handled = true;
				}
			};
		}

		public ICommand Command { get; set; }

		public object CommandParameter
		{
			get
			{
				return this.commandParameter;
			}
			set
			{
				this.commandParameter = value;
				this.hasCommandParameter = true;
			}
		}
	}

	[ContentProperty("Content")]
	public class UserControl : Control
	{
		private UIElement content;

		public UIElement Content
		{
			get
			{
				return this.content;
			}
			set
			{
				if (this.content != null)
				{
					this.DetachChild(this.content);
				}

				this.content = value;
				if (value != null)
				{
					this.AttachChild(value);
				}
			}
		}
	}

	public class Page : UserControl
	{
		public NavigationCacheMode NavigationCacheMode { get; set; }

		public NavigationContext NavigationContext { get; internal set; }

		internal void NavigatedTo(NavigationEventArgs e)
		{
			this.OnNavigatedTo(e);
		}

		internal void NavigatedFrom(NavigationEventArgs e)
		{
			this.OnNavigatedFrom(e);
		}

		protected virtual void OnNavigatedTo(NavigationEventArgs e)
		{
		}

		protected virtual void OnNavigatedFrom(NavigationEventArgs e)
		{
		}
	}

	public class Frame : ContentControl
	{
		private readonly Stack<Uri> backStack = new Stack<Uri>();

		private readonly Dictionary<string, Page> cache = new Dictionary<string, Page>();

		private Uri currentSource;

		public bool CanGoBack
		{
			get { return this.backStack.Count > 0; }
		}

		public event NavigatedEventHandler Navigated;

		public bool Navigate(Uri source)
		{
			if (this.currentSource != null)
			{
				this.backStack.Push(this.currentSource);
			}

			this.Show(source);
			return true;
		}

		public void GoBack()
		{
			this.Show(this.backStack.Pop());
		}

		private void Show(Uri source)
		{
			Page page;
			if (!this.cache.TryGetValue(source.OriginalString, out page))
			{
				page = (Page)Activator.CreateInstance(ComponentResource.FindXamlClass(source));
				if (page.NavigationCacheMode == NavigationCacheMode.Enabled)
				{
					this.cache[source.OriginalString] = page;
				}
			}

			var args = new NavigationEventArgs(page, source);
			Page oldPage = this.Content as Page;
			if (oldPage != null)
			{
				oldPage.NavigatedFrom(args);
			}

			page.NavigationContext = new NavigationContext(source);
			page.NavigatedTo(args);

			this.currentSource = source;
			this.DeferChildLoaded = true;
			this.Content = page;
			this.DeferChildLoaded = false;

			if (this.Navigated != null)
			{
				this.Navigated(this, args);
			}

			page.RaiseLoaded();

			// As on the console, a new page's first button takes the focus unless the page placed it.
			if (!IsWithin(FocusManager.GetFocusedElement() as UIElement, page))
			{
				Button first = FirstButton(page);
				if (first != null)
				{
					first.Focus();
				}
			}
		}

		private static bool IsWithin(UIElement element, UIElement root)
		{
			for (; element != null; element = element.VisualParent)
			{
				if (element == root)
				{
					return true;
				}
			}

			return false;
		}

		private static Button FirstButton(UIElement element)
		{
			return element as Button ?? element.VisualChildren.Select(FirstButton).FirstOrDefault(b => b != null);
		}
	}

	public class ItemCollection : Collection<object>
	{
		private readonly ItemsControl owner;

		private readonly List<UIElement> containers = new List<UIElement>();

		internal ItemCollection(ItemsControl owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, object item)
		{
			base.InsertItem(index, item);
			UIElement container = this.owner.ContainerFor(item);
			this.containers.Insert(index, container);
			this.owner.AttachChild(container);
		}

		protected override void RemoveItem(int index)
		{
			UIElement container = this.containers[index];
			base.RemoveItem(index);
			this.containers.RemoveAt(index);
			this.owner.DetachChild(container);
		}

		protected override void ClearItems()
		{
			while (this.Count > 0)
			{
				this.RemoveItem(this.Count - 1);
			}
		}
	}

	[ContentProperty("Items")]
	public class ItemsControl : Control
	{
		private IEnumerable itemsSource;

		public ItemsControl()
		{
			this.Items = new ItemCollection(this);
		}

		public ItemCollection Items { get; private set; }

		public DataTemplate ItemTemplate { get; set; }

		public IEnumerable ItemsSource
		{
			get
			{
				return this.itemsSource;
			}
			set
			{
				if (this.itemsSource is INotifyCollectionChanged)
				{
					((INotifyCollectionChanged)this.itemsSource).CollectionChanged -= this.OnItemsSourceChanged;
				}

				this.itemsSource = value;
				if (value is INotifyCollectionChanged)
				{
					((INotifyCollectionChanged)value).CollectionChanged += this.OnItemsSourceChanged;
				}

				this.OnItemsSourceChanged(value, null);
			}
		}

		internal UIElement ContainerFor(object item)
		{
			if (item is UIElement)
			{
				return (UIElement)item;
			}

			DependencyObject container = this.GetContainerForItemOverride();
			this.PrepareContainerForItemOverride(container, item);
			return (UIElement)container;
		}

		protected virtual DependencyObject GetContainerForItemOverride()
		{
			return new ContentControl();
		}

		protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			ContentControl container = (ContentControl)element;
			container.ContentTemplate = this.ItemTemplate;
			container.Content = item;
		}

		private void OnItemsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.Items.Clear();
			if (this.itemsSource != null)
			{
				foreach (object item in this.itemsSource)
				{
					this.Items.Add(item);
				}
			}
		}
	}

	public class UIElementCollection : Collection<UIElement>
	{
		private readonly UIElement owner;

		internal UIElementCollection(UIElement owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, UIElement item)
		{
			base.InsertItem(index, item);
			this.owner.AttachChild(item);
		}

		protected override void RemoveItem(int index)
		{
			UIElement item = this[index];
			base.RemoveItem(index);
			this.owner.DetachChild(item);
		}
	}

	[ContentProperty("Children")]
	public class Panel : FrameworkElement
	{
		public Panel()
		{
			this.Children = new UIElementCollection(this);
		}

		public UIElementCollection Children { get; private set; }
	}

	public class Grid : Panel
	{
	}

	public class StackPanel : Panel
	{
		public Orientation Orientation { get; set; }
	}

	[ContentProperty("Child")]
	public class Border : FrameworkElement
	{
		private UIElement child;

		public UIElement Child
		{
			get
			{
				return this.child;
			}
			set
			{
				if (this.child != null)
				{
					this.DetachChild(this.child);
				}

				this.child = value;
				if (value != null)
				{
					this.AttachChild(value);
				}
			}
		}
	}

	public class Image : FrameworkElement
	{
		private ImageSource source;

		public ImageSource Source
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;
				if (value is BitmapImage)
				{
					((BitmapImage)value).ImageOpened += (sender, e) =>
					{
						if (this.source == sender && this.ImageOpened != null)
						{
							this.ImageOpened(this, e);
						}
					};
				}
			}
		}

		public Stretch Stretch { get; set; }

		public event EventHandler<RoutedEventArgs> ImageOpened;
	}

	[ContentProperty("Text")]
	public class TextBlock : FrameworkElement
	{
		public string Text { get; set; }
	}

	/// <summary>
	/// A focus stop whose Text takes what is typed on it while it holds the focus.
	/// </summary>
	public class TextBox : Control
	{
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(null));

		public TextBox()
		{
			this.IsTabStop = true;
			this.TextInput += (sender, e) =>
			{
				e.Handled = true;
				this.Text += e.Text;
			};
		}

		public string Text
		{
			get { return (string)this.GetValue(TextProperty); }
			set { this.SetValue(TextProperty, value); }
		}
	}

	public class ProgressBar : Control
	{
		public ProgressBar()
		{
			this.Maximum = 100;
		}

		public double Value { get; set; }

		public double Minimum { get; set; }

		public double Maximum { get; set; }
	}
}
