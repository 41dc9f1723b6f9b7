// Stand-in for the Silverlight runtime's System.Windows.Navigation: the page navigation context
// (query string of the navigated address), cache mode and the Navigated event's arguments.
namespace System.Windows.Navigation
{
	using System.Collections.Generic;

	public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

	/// <summary>
	/// This stub has only Disabled and Enabled, so Enabled is 1, unlike Silverlight, which also has
	/// Required and gives Enabled 2.
	/// </summary>
	public enum NavigationCacheMode
	{
		Disabled,
		Enabled
	}

	public class NavigationEventArgs : EventArgs
	{
		internal NavigationEventArgs(object content, Uri uri)
		{
			this.Content = content;
			this.Uri = uri;
		}

		public object Content { get; private set; }

		public Uri Uri { get; private set; }
	}

	public class NavigationContext
	{
		internal NavigationContext(Uri source)
		{
			this.QueryString = new Dictionary<string, string>();
			string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
			if (parts.Length == 2)
			{
				foreach (string pair in parts[1].Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] keyValue = pair.Split(new[] { '=' }, 2);
					this.QueryString[Uri.UnescapeDataString(keyValue[0])] = keyValue.Length == 2 ? Uri.UnescapeDataString(keyValue[1]) : string.Empty;
				}
			}
		}

		public IDictionary<string, string> QueryString { get; private set; }
	}
}
