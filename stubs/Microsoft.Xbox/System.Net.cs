// Stand-in for Silverlight's System.Net.HttpUtility (not in .NET under this name): decodes HTML
// entities through WebUtility.
namespace System.Net
{
	public static class HttpUtility
	{
		public static string HtmlDecode(string html)
		{
			return WebUtility.HtmlDecode(html);
		}
	}
}
