using System.Collections.Generic;

using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Represents a message being sent when the application starts up.
    /// </summary>
    public class ApplicationStartupMessage : MessageBase
    {
        /// <summary>
        /// Startup settings handed to the application, keyed by parameter name.
        /// </summary>
        public IDictionary<string, string> InitializationParameters { get; set; }

        /// <summary>
        /// Index of the player who is engaged when the application starts.
        /// </summary>
        public int EngagedUserIndex { get; set; }
    }
}
