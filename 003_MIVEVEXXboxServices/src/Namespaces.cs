// Namespaces the UI imports without taking a type from them; each needs one type to exist.
namespace MIVEVEX.Xbox.Services.Analytics { internal static class AnalyticsNamespace { } }
namespace MIVEVEX.Xbox.Services.Events.Common { internal static class CommonNamespace { } }
namespace MIVEVEX.Xbox.Services.Live { internal static class LiveNamespace { } }
namespace MIVEVEX.Xbox.Services.Logging { internal static class LoggingNamespace { } }
namespace MIVEVEX.Xbox.Services.MIVEVEXSearch { internal static class MIVEVEXSearchNamespace { } }
namespace MIVEVEX.Xbox.Services.Messages.MessengerMessages { internal static class MessengerMessagesNamespace { } }
namespace MIVEVEX.Xbox.Services.MyPlaylist { internal static class MyPlaylistNamespace { } }
namespace MIVEVEX.Xbox.Services.Search { internal static class SearchNamespace { } }
namespace MIVEVEX.Xbox.Services.Video { internal static class VideoNamespace { } }
namespace MIVEVEX.Xbox.Services.VideoPlayer { internal static class VideoPlayerNamespace { } }
