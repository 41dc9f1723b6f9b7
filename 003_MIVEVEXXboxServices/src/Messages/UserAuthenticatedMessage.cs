/*
 * Messenger payload announcing an authenticated user, carrying the Xbox Live id, application token
 * and gamertag.
 */
using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    public class UserAuthenticatedMessage : MessageBase
    {
        public long XboxLiveId { get; set; }
        public string AppToken { get; set; }
        public string GamerTag { get; set; }
    }
}
