using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Sends a request to the navigation service that the app needs to navigate back
    /// </summary>
    public class NavigateBackMessage : MessageBase
    {
    }
}
