namespace MIVEVEX.Xbox.Services.Navigation
{
    /// <summary>
    /// What the back button does on a page.
    /// </summary>
    public enum BackAction
    {
        ExitApp,
        NavigateBack,
        NavigateHome,
        /// <summary>
        /// Back does nothing on the page.
        /// </summary>
        None
    }
}
