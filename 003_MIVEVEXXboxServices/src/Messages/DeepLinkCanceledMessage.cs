using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Represents a message that indicates to UI that we have backed up/bailed from a deeplinked page 
    /// and cannot or should not be displaying it with the arrow for channel browsing
    /// </summary>
    public class DeepLinkCanceledMessage : MessageBase
    {
    }
}
