/*
 * Message carrying the gamertag of an Xbox Live user who signed out.
 */
namespace MIVEVEX.Xbox.Services.Messages
{
    public class XboxLiveUserSignedOutMessage : GalaSoft.MvvmLight.Messaging.MessageBase
    {
        public XboxLiveUserSignedOutMessage(string gamerTag)
        {
            GamerTag = gamerTag;
        }

        public string GamerTag { get; set; }
    }
}
