using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// A message that is sent when the user has been initialized.
    /// </summary>
    public class UserInitializedMessage : MessageBase
    { }
}
