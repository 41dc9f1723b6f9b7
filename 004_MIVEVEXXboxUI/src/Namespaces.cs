// Namespaces the UI imports without taking a type from them; each needs one type to exist.
namespace MIVEVEX.Xbox.UI.Analytics { internal static class AnalyticsNamespace { } }
namespace MIVEVEX.Xbox.UI.DownloadQueue { internal static class DownloadQueueNamespace { } }
namespace MIVEVEX.Xbox.UI.Navigation { internal static class NavigationNamespace { } }
