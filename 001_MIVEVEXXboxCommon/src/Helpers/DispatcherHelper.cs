namespace MIVEVEX.Xbox.Common.Helpers
{
    using System;
    using System.Windows;

    /// <summary>
    /// Runs work on the UI thread.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Queues the action on the UI thread.
        /// </summary>
        public static void BeginInvoke(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Queues the action behind the UI work already queued and the work that work queues.
        /// </summary>
        public static void BeginInvokeAtEndOfUiQueue(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => Deployment.Current.Dispatcher.BeginInvoke(action));
        }
    }
}
