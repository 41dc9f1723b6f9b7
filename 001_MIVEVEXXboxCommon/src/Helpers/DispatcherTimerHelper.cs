namespace MIVEVEX.Xbox.Common.Helpers
{
    using System;
    using System.Windows.Threading;

    public static class DispatcherTimerHelper
    {
        /// <summary>
        /// Starts a one-time <see cref="DispatcherTimer"/> that invokes the action given after the given interval
        /// </summary>
        /// <param name="interval">the interval to wait until invoking the action</param>
        /// <param name="action">the action to invoke</param>
        /// <returns>Return a reference to the DipatcherTimer</returns>
        public static DispatcherTimer On(TimeSpan interval, Action action)
        {
            // The action runs before Stop, so if it throws, the timer keeps firing.
            DispatcherTimer dispatcherTimer = new DispatcherTimer { Interval = interval };

            dispatcherTimer.Tick += (s, args) =>
                                    {
                                        action.Invoke();
                                        dispatcherTimer.Stop();
                                    };

            dispatcherTimer.Start();

            return dispatcherTimer;
        }

        /// <summary>
        /// Starts a one-time <see cref="DispatcherTimer"/> that invokes the action given after the given interval with the given action arguments
        /// </summary>
        /// <param name="interval">the interval to wait until invoking the action</param>
        /// <param name="action">the action to invoke</param>
        /// <param name="actionArgs">the arguments to give the action to invoke</param>
        public static void On(TimeSpan interval, Delegate action, object[] actionArgs)
        {
            DispatcherTimer dispatcherTimer = new DispatcherTimer { Interval = interval };

            dispatcherTimer.Tick += (s, args) =>
                                    {
                                        // The arguments must match the delegate's parameters, or
                                        // DynamicInvoke throws on the dispatcher thread.
                                        action.DynamicInvoke(actionArgs);
                                        dispatcherTimer.Stop();
                                    };

            dispatcherTimer.Start();
        }

        /// <summary>
        /// Starts a repeating <see cref="DispatcherTimer"/> that invokes the action given after the given interval
        /// </summary>
        /// <param name="interval">the interval to wait until invoking the action</param>
        /// <param name="action">the action to invoke</param>
        /// <returns>The <see cref="DispatcherTimer"/> that was created</returns>
        public static DispatcherTimer RepeatEvery(TimeSpan interval, Action action)
        {
            DispatcherTimer dispatcherTimer = new DispatcherTimer { Interval = interval };

            dispatcherTimer.Tick += (s, args) =>
            {
                action.Invoke();
            };

            dispatcherTimer.Start();

            return dispatcherTimer;
        }

        /// <summary>
        /// Starts a repeating <see cref="DispatcherTimer"/> that invokes the action given after the given interval with the given action arguments
        /// </summary>
        /// <param name="interval">the interval to wait until invoking the action</param>
        /// <param name="action">the action to invoke</param>
        /// <param name="actionArgs">the arguments to give the action to invoke</param>
        /// <returns>The <see cref="DispatcherTimer"/> that was created</returns>
        public static DispatcherTimer RepeatEvery(TimeSpan interval, Delegate action, object[] actionArgs)
        {
            DispatcherTimer dispatcherTimer = new DispatcherTimer { Interval = interval };

            dispatcherTimer.Tick += (s, args) =>
                                    {
                                        action.DynamicInvoke(actionArgs);
                                    };

            dispatcherTimer.Start();

            return dispatcherTimer;
        }
    }
}
