using GalaSoft.MvvmLight.Messaging;

using MIVEVEX.Xbox.Services.Navigation;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Represents a message being raised after the Navigation has occured.
    /// </summary>
    public class NavigatedMessage : MessageBase
    {
        /// <summary>
        /// The current page may be null when the frame's content does not implement
        /// IRefAppNavigationItem.
        /// </summary>
        public NavigatedMessage( IRefAppNavigationItem currentPage )
        {
            RefAppNavigationItem = currentPage;
        }

        public IRefAppNavigationItem RefAppNavigationItem
        {
            get;
            set;
        }
    }
}
