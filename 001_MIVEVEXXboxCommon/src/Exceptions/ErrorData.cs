namespace MIVEVEX.Xbox.Common.Exceptions
{
    /// <summary>
    /// Tells the error screen which recovery choices to offer. The numeric values are set
    /// explicitly, so existing members should keep them.
    /// </summary>
    public enum ErrorOptions
    {
        RetryOrExitApplication = 0,
        ExitApplication = 1,
        ApplicationHomeOrExitApplication = 2,
    }

    /// <summary>
    /// Carries what an error screen shows: title, message and the allowed recovery choices.
    /// </summary>
    public class ErrorData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the title of the Error
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the message of the Error
        /// </summary>
        public string Message { get; set; }

        public ErrorOptions ErrorOptionsProvided { get; set; }

        #endregion
    }
}
