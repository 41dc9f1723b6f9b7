using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Represents a message being raised before the Navigation occurs.
    /// </summary>
    public class NavigatingMessage : MessageBase
    {
    }
}
