using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Represents a message being sent when the XboxFrameApplication is loaded.
    /// </summary>
    public class XboxApplicationFrameLoadedMessage : MessageBase
    { }
}
