using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common.Exceptions;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// Asks the navigation service to show the error page with this error data.
    /// </summary>
    public class NavigateToErrorMessage : MessageBase
    {
        public ErrorData Data { get; private set; }

        public NavigateToErrorMessage(ErrorData data)
        {
            Data = data;
        }
    }
}
