// Stand-in for the Xbox 360 Silverlight runtime's System.Windows core types: the dependency-property
// store, the element tree (UIElement/FrameworkElement with a plain parent/children tree, Loaded and
// Unloaded, focus, GamePadButtonDown and TextInput routed up the tree), Application and Deployment.
// Nothing is laid out or drawn. Host/test controls:
//   Application.RaiseStartup(initParams) raises Startup; Application.IsShutDown / Exit tell that
//   Shutdown() was called; setting RootVisual queues Loaded down the tree on the UI thread;
//   UIElement.RaiseGamePadButtonDown(button) routes a controller press from that element up to the
//   root until a handler sets Handled; a D-pad press nobody handled moves the focus (FocusManager);
//   UIElement.RaiseTextInput(text) routes typed text the same way; FrameworkElement.RaiseLoaded()/
//   RaiseUnloaded() raise the events down a tree (parent first), once per attach.
// Application.LoadComponent builds an element tree from XAML (see XamlLoader in System.Windows.Markup.cs);
// a {Binding P} is first set just before the element's Loaded (one on a view's own root, from its own
// XAML, just after its Loaded handlers, once the view has set its DataContext), and again whenever
// its source raises PropertyChanged for a step of the path or the element's DataContext changes.
// DataContext is inherited from the parent when not set.
namespace System.Windows
{
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Input;
	using System.Windows.Markup;
	using System.Windows.Resources;
	using System.Windows.Threading;
	using System.Xml.Linq;

	public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

	public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

	public delegate void StartupEventHandler(object sender, StartupEventArgs e);

	public class DependencyObject
	{
		private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

		private Dictionary<DependencyProperty, Action<object>> valueChangedHandlers;

		public object GetValue(DependencyProperty dp)
		{
			object value;
			if (this.values.TryGetValue(dp, out value))
			{
				return value;
			}

			return dp.PropertyType.IsValueType ? Activator.CreateInstance(dp.PropertyType) : null;
		}

		public void SetValue(DependencyProperty dp, object value)
		{
			object oldValue = this.GetValue(dp);
			this.values[dp] = value;
			if (!Equals(oldValue, value) && dp.Metadata != null && dp.Metadata.PropertyChangedCallback != null)
			{
				dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(value));
			}

			Action<object> handler;
			if (!Equals(oldValue, value) && this.valueChangedHandlers != null && this.valueChangedHandlers.TryGetValue(dp, out handler))
			{
				handler(value);
			}
		}

		/// <summary>
		/// Calls the handler with each new value of the property (its TwoWay binding hands it back).
		/// </summary>
		internal void AddValueChangedHandler(DependencyProperty dp, Action<object> handler)
		{
			this.valueChangedHandlers = this.valueChangedHandlers ?? new Dictionary<DependencyProperty, Action<object>>();
			this.valueChangedHandlers[dp] = handler;
		}
	}

	public class DependencyProperty
	{
		private DependencyProperty(string name, Type propertyType, PropertyMetadata metadata)
		{
			this.Name = name;
			this.PropertyType = propertyType;
			this.Metadata = metadata;
		}

		internal string Name { get; private set; }

		internal Type PropertyType { get; private set; }

		internal PropertyMetadata Metadata { get; private set; }

		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
		{
			return new DependencyProperty(name, propertyType, typeMetadata);
		}

		public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
		{
			return new DependencyProperty(name, propertyType, defaultMetadata);
		}
	}

	public class PropertyMetadata
	{
		public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
		{
			this.PropertyChangedCallback = propertyChangedCallback;
		}

		internal PropertyChangedCallback PropertyChangedCallback { get; private set; }
	}

	public class DependencyPropertyChangedEventArgs : EventArgs
	{
		internal DependencyPropertyChangedEventArgs(object newValue)
		{
			this.NewValue = newValue;
		}

		public object NewValue { get; private set; }
	}

	public class RoutedEventArgs : EventArgs
	{
	}

	public enum Visibility
	{
		Visible,
		Collapsed
	}

	public enum HorizontalAlignment
	{
		Center,
		Stretch,
		Left,
		Right
	}

	public enum VerticalAlignment
	{
		Center,
		Bottom,
		Stretch,
		Top
	}

	public struct Thickness
	{
		public Thickness(double left, double top, double right, double bottom)
			: this()
		{
			this.Left = left;
			this.Top = top;
			this.Right = right;
			this.Bottom = bottom;
		}

		public double Left { get; set; }

		public double Top { get; set; }

		public double Right { get; set; }

		public double Bottom { get; set; }
	}

	public class UIElement : DependencyObject
	{
		internal readonly List<UIElement> VisualChildren = new List<UIElement>();

		internal UIElement VisualParent;

		internal bool IsLoaded;

		internal bool DeferChildLoaded;

		public UIElement()
		{
			this.Opacity = 1;
		}

		public Visibility Visibility { get; set; }

		public double Opacity { get; set; }

		public event RoutedEventHandler GotFocus;

		public event RoutedEventHandler LostFocus;

		public event EventHandler<GamePadButtonEventArgs> GamePadButtonDown;

		public event TextCompositionEventHandler TextInput;

		public void InvalidateMeasure()
		{
		}

		public void InvalidateArrange()
		{
		}

		public void UpdateLayout()
		{
		}

		public bool RaiseGamePadButtonDown(GamePadButton button)
		{
			var args = new GamePadButtonEventArgs(button);
			for (UIElement element = this; element != null && !args.Handled; element = element.VisualParent)
			{
				if (element.GamePadButtonDown != null)
				{
					element.GamePadButtonDown(element, args);
				}
			}

			if (!args.Handled && button >= GamePadButton.DPadUp && button <= GamePadButton.DPadRight)
			{
				FocusManager.MoveFocus(this, button == GamePadButton.DPadDown || button == GamePadButton.DPadRight);
			}

			return args.Handled;
		}

		public bool RaiseTextInput(string text)
		{
			var args = new TextCompositionEventArgs(text);
			for (UIElement element = this; element != null && !args.Handled; element = element.VisualParent)
			{
				if (element.TextInput != null)
				{
					element.TextInput(element, args);
				}
			}

			return args.Handled;
		}

		internal void RaiseFocusChange(bool gotFocus)
		{
			var args = new RoutedEventArgs();
			for (UIElement element = this; element != null; element = element.VisualParent)
			{
				RoutedEventHandler handler = gotFocus ? element.GotFocus : element.LostFocus;
				if (handler != null)
				{
					handler(element, args);
				}
			}
		}

		internal void AttachChild(UIElement child)
		{
			child.VisualParent = this;
			this.VisualChildren.Add(child);
			FrameworkElement element = child as FrameworkElement;
			if (element != null && element.OwnDataContext == null)
			{
				element.OnDataContextChanged();
			}

			if (this.IsLoaded && !this.DeferChildLoaded)
			{
				child.RaiseLoaded();
			}
		}

		internal void DetachChild(UIElement child)
		{
			this.VisualChildren.Remove(child);
			child.VisualParent = null;
			if (child.IsLoaded)
			{
				child.RaiseUnloaded();
			}
		}

		public void RaiseLoaded()
		{
			if (!this.IsLoaded)
			{
				this.IsLoaded = true;
				this.OnLoadedChanged(true);
			}

			foreach (UIElement child in this.VisualChildren.ToArray())
			{
				child.RaiseLoaded();
			}
		}

		public void RaiseUnloaded()
		{
			if (this.IsLoaded)
			{
				this.IsLoaded = false;
				this.OnLoadedChanged(false);
			}

			foreach (UIElement child in this.VisualChildren.ToArray())
			{
				child.RaiseUnloaded();
			}
		}

		internal virtual void OnLoadedChanged(bool loaded)
		{
		}
	}

	public class FrameworkElement : UIElement
	{
		internal Dictionary<string, object> NameScope;

		internal List<Action> BindingsBeforeLoaded;

		internal List<Action> BindingsAfterLoaded;

		private object dataContext;

		public FrameworkElement()
		{
			this.Width = double.NaN;
			this.Height = double.NaN;
			this.Resources = new ResourceDictionary();
		}

		public string Name { get; set; }

		public object Tag { get; set; }

		public object DataContext
		{
			get
			{
				FrameworkElement parent = this.VisualParent as FrameworkElement;
				return this.dataContext ?? (parent == null ? null : parent.DataContext);
			}
			set
			{
				object old = this.DataContext;
				this.dataContext = value;
				if (!ReferenceEquals(old, this.DataContext))
				{
					this.OnDataContextChanged();
				}
			}
		}

		internal object OwnDataContext
		{
			get { return this.dataContext; }
		}

		public ResourceDictionary Resources { get; set; }

		public Style Style { get; set; }

		public Thickness Margin { get; set; }

		public double Width { get; set; }

		public double Height { get; set; }

		public HorizontalAlignment HorizontalAlignment { get; set; }

		public VerticalAlignment VerticalAlignment { get; set; }

		public DependencyObject Parent
		{
			get { return this.VisualParent; }
		}

		public event RoutedEventHandler Loaded;

		public event RoutedEventHandler Unloaded;

		internal event Action DataContextChanged;

		public object FindName(string name)
		{
			object named;
			if (this.NameScope != null && this.NameScope.TryGetValue(name, out named))
			{
				return named;
			}

			if (this.Name == name)
			{
				return this;
			}

			foreach (FrameworkElement child in this.VisualChildren.OfType<FrameworkElement>())
			{
				object found = child.FindName(name);
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		internal override void OnLoadedChanged(bool loaded)
		{
			if (loaded)
			{
				RunOnce(ref this.BindingsBeforeLoaded);
			}

			RoutedEventHandler handler = loaded ? this.Loaded : this.Unloaded;
			if (handler != null)
			{
				handler(this, new RoutedEventArgs());
			}

			if (loaded)
			{
				RunOnce(ref this.BindingsAfterLoaded);
			}
		}

		/// <summary>
		/// Tells this element's bindings, and those of the children that inherit its DataContext.
		/// </summary>
		internal void OnDataContextChanged()
		{
			if (this.DataContextChanged != null)
			{
				this.DataContextChanged();
			}

			foreach (FrameworkElement child in this.VisualChildren.OfType<FrameworkElement>().Where(c => c.dataContext == null).ToArray())
			{
				child.OnDataContextChanged();
			}
		}

		private static void RunOnce(ref List<Action> actions)
		{
			if (actions != null)
			{
				List<Action> run = actions;
				actions = null;
				run.ForEach(a => a());
			}
		}
	}

	public class Style
	{
		public Type TargetType { get; set; }
	}

	public class DataTemplate
	{
		internal XElement Root;

		internal Assembly LocalAssembly;

		public DependencyObject LoadContent()
		{
			return (DependencyObject)new XamlLoader(null, this.LocalAssembly).Load(this.Root);
		}
	}

	public class ResourceDictionary
	{
		private readonly Dictionary<object, object> entries = new Dictionary<object, object>();

		public object this[object key]
		{
			get
			{
				object value;
				return this.entries.TryGetValue(key, out value) ? value : null;
			}
			set
			{
				this.entries[key] = value;
			}
		}
	}

	public class StartupEventArgs : EventArgs
	{
		internal StartupEventArgs(IDictionary<string, string> initParams)
		{
			this.InitParams = initParams;
		}

		public IDictionary<string, string> InitParams { get; private set; }
	}

	public class Application
	{
		private UIElement rootVisual;

		public Application()
		{
			Current = this;
			this.Resources = new ResourceDictionary();
		}

		public static Application Current { get; private set; }

		public ResourceDictionary Resources { get; set; }

		public bool IsShutDown { get; private set; }

		public UIElement RootVisual
		{
			get
			{
				return this.rootVisual;
			}
			set
			{
				this.rootVisual = value;
				if (value != null)
				{
					Deployment.Current.Dispatcher.BeginInvoke(() => value.RaiseLoaded());
				}
			}
		}

		public event StartupEventHandler Startup;

		public event EventHandler Exit;

		public void RaiseStartup(IDictionary<string, string> initParams)
		{
			if (this.Startup != null)
			{
				this.Startup(this, new StartupEventArgs(initParams ?? new Dictionary<string, string>()));
			}
		}

		public void Shutdown()
		{
			if (this.IsShutDown)
			{
				return;
			}

			this.IsShutDown = true;
			if (this.Exit != null)
			{
				this.Exit(this, EventArgs.Empty);
			}
		}

		public static StreamResourceInfo GetResourceStream(Uri uriResource)
		{
			if (uriResource == Microsoft.Xbox.Media.Sounds.DefaultButtonBackUri)
			{
				return new StreamResourceInfo(new MemoryStream(Microsoft.Xbox.Media.Sounds.CreateSilentWave(100)));
			}

			Stream stream = ComponentResource.Open(uriResource);
			return stream == null ? null : new StreamResourceInfo(stream);
		}

		public static void LoadComponent(object component, Uri resourceLocator)
		{
			Assembly assembly;
			new XamlLoader(component, component.GetType().Assembly).LoadComponent(ComponentResource.LoadXaml(resourceLocator, out assembly));
		}
	}

	public class Deployment : DependencyObject
	{
		private static readonly Deployment current = new Deployment();

		private readonly Lazy<Dispatcher> dispatcher = new Lazy<Dispatcher>(() => new Dispatcher());

		public static Deployment Current
		{
			get { return current; }
		}

		public Dispatcher Dispatcher
		{
			get { return this.dispatcher.Value; }
		}
	}

	public static class VisualStateManager
	{
		private static readonly DependencyProperty VisualStateGroupsProperty = DependencyProperty.RegisterAttached("VisualStateGroups", typeof(IList), typeof(VisualStateManager), new PropertyMetadata(null));

		public static bool GoToState(System.Windows.Controls.Control control, string stateName, bool useTransitions)
		{
			return true;
		}

		public static IList GetVisualStateGroups(FrameworkElement obj)
		{
			IList groups = (IList)obj.GetValue(VisualStateGroupsProperty);
			if (groups == null)
			{
				groups = new List<VisualStateGroup>();
				obj.SetValue(VisualStateGroupsProperty, groups);
			}

			return groups;
		}
	}

	[ContentProperty("States")]
	public class VisualStateGroup : DependencyObject
	{
		public VisualStateGroup()
		{
			this.States = new List<VisualState>();
		}

		public string Name { get; set; }

		public IList States { get; private set; }
	}

	public class VisualState : DependencyObject
	{
		public string Name { get; set; }
	}

	/// <summary>
	/// Finds "/Assembly;component/path" resources: the embedded resource of that assembly whose
	/// manifest name is (as stubs/XamlBuild/Xaml.targets names each .xaml) or ends with the path
	/// with '/' replaced by '.'.
	/// </summary>
	internal static class ComponentResource
	{
		internal static Stream Open(Uri uri)
		{
			Assembly assembly;
			string name = Find(uri, out assembly);
			return name == null ? null : assembly.GetManifestResourceStream(name);
		}

		internal static string Find(Uri uri, out Assembly assembly)
		{
			string path = uri.OriginalString.Split('?')[0].TrimStart('/');
			int marker = path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
			string assemblyName = path.Substring(0, marker);
			string resourcePath = path.Substring(marker + ";component/".Length).Replace('/', '.');
			assembly = LoadAssembly(assemblyName);
			return assembly.GetManifestResourceNames()
				.Where(n => n.Equals(resourcePath, StringComparison.OrdinalIgnoreCase) || n.EndsWith("." + resourcePath, StringComparison.OrdinalIgnoreCase))
				.OrderBy(n => n.Length)
				.FirstOrDefault();
		}

		internal static Assembly LoadAssembly(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name) ?? Assembly.Load(new AssemblyName(name));
		}

		internal static XElement LoadXaml(Uri uri, out Assembly assembly)
		{
			string name = Find(uri, out assembly);
			if (name == null)
			{
				throw new InvalidOperationException("No XAML resource for " + uri.OriginalString);
			}

			using (Stream stream = assembly.GetManifestResourceStream(name))
			{
				return XElement.Load(stream);
			}
		}

		internal static Type FindXamlClass(Uri uri)
		{
			Assembly assembly;
			XElement root = LoadXaml(uri, out assembly);
			return assembly.GetType((string)root.Attribute(XamlLoader.X + "Class"), true);
		}
	}
}
