// Namespaces the other parts import without taking a type from them; each needs one type to exist.
namespace MIVEVEX.Xbox.Common.Analytics { internal static class AnalyticsNamespace { } }
namespace MIVEVEX.Xbox.Common.Deeplinks { internal static class DeeplinksNamespace { } }
namespace MIVEVEX.Xbox.Common.Enums { internal static class EnumsNamespace { } }
namespace MIVEVEX.Xbox.Common.Live { internal static class LiveNamespace { } }
namespace MIVEVEX.Xbox.Common.Messages { internal static class MessagesNamespace { } }
namespace MIVEVEX.Xbox.Common.Presence { internal static class PresenceNamespace { } }
namespace MIVEVEX.Xbox.Common.Presentation { internal static class PresentationNamespace { } }
namespace MIVEVEX.Xbox.Common.Strings { internal static class StringsNamespace { } }
namespace MIVEVEX.Xbox.Common.ViewModel { internal static class ViewModelNamespace { } }
namespace MIVEVEX.Xbox.Models.Data { internal static class DataNamespace { } }
namespace MIVEVEX.Xbox.Models.Enums { internal static class EnumsNamespace { } }
