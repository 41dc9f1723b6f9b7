// Namespaces the UI imports without taking a type from them; each needs one type to exist.
namespace MIVEVEX.Xbox.Controls.Animations { internal static class AnimationsNamespace { } }
namespace MIVEVEX.Xbox.Controls.SimpleVideoPlayer { internal static class SimpleVideoPlayerNamespace { } }
namespace MIVEVEX.Xbox.Controls.UXModels { internal static class UXModelsNamespace { } }
