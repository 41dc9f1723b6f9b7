/*
 * Messenger message that carries the MorePageData for a view to open; set only in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    public class OpenMoreViewMessage : MessageBase
    {
        public MorePageData MorePageData { get; private set; }

        public OpenMoreViewMessage(MorePageData morePageData)
        {
            MorePageData = morePageData;
        }
    }
}
