using System;
using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Sends a request to the navigation service that the app needs to navigate to a page
    /// </summary>
    public class NavigateToMessage : MessageBase
    {
        /// <summary>
        /// Navigates without data, so the target page receives no state key.
        /// </summary>
        public NavigateToMessage(Uri pageSourceUri)
        {
            PageSourceUri = pageSourceUri;
        }
        
        /// <summary>
        /// Data goes with the request; the navigation service stores it under a key that it adds to
        /// the page address.
        /// </summary>
        public NavigateToMessage(Uri pageSourceUri, object data)
        {
            PageSourceUri = pageSourceUri;
            Data = data;
        }
       
        public Uri PageSourceUri { get; set; }

        /// <summary>
        /// Optional post-navigation data to be shared between the source page and the target page
        /// </summary>
        public object Data { get; set; }
    }
}
