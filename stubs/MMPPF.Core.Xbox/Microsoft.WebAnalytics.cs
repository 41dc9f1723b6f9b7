// Stand-in for the web analytics framework (Microsoft.WebAnalytics): events are not sent anywhere;
// WebAnalyticsService.Current keeps every logged event. Host/test record: Current.LoggedEvents
// (oldest first).
namespace Microsoft.WebAnalytics
{
	using System.Collections.Generic;
	using Microsoft.WebAnalytics.Data;

	public class AnalyticsEvent
	{
		public HitType HitType { get; set; }

		public string ActionValue { get; set; }

		public string Category { get; set; }

		public string ObjectName { get; set; }

		public string Name { get; set; }

		public int? Value { get; set; }
	}

	public class WebAnalyticsService
	{
		private static readonly WebAnalyticsService current = new WebAnalyticsService();

		private readonly List<AnalyticsEvent> events = new List<AnalyticsEvent>();

		public static WebAnalyticsService Current
		{
			get { return current; }
		}

		public AnalyticsEvent[] LoggedEvents
		{
			get
			{
				lock (this.events)
				{
					return this.events.ToArray();
				}
			}
		}

		public void LogEvent(AnalyticsEvent analyticsEvent)
		{
			lock (this.events)
			{
				this.events.Add(analyticsEvent);
			}
		}
	}
}
