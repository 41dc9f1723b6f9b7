// Stand-in for the web analytics framework's hit types (Microsoft.WebAnalytics.Data).
namespace Microsoft.WebAnalytics.Data
{
	public enum HitType
	{
		Event,
		Pageview
	}
}
