/*
 * Message carrying the gamertag of an Xbox Live user who signed in.
 */
namespace MIVEVEX.Xbox.Services.Messages
{
    public class XboxLiveUserSignedInMessage : GalaSoft.MvvmLight.Messaging.MessageBase
    {
        public XboxLiveUserSignedInMessage(string gamerTag)
        {
            GamerTag = gamerTag;
        }

        public string GamerTag { get; set; }
    }
}
