/*
 * Carries no data; NavigationService shuts the application down on receiving it.
 */
using GalaSoft.MvvmLight.Messaging;

namespace MIVEVEX.Xbox.Services.Messages
{
    public class ApplicationShutdownMessage : MessageBase
    {
    }
}
