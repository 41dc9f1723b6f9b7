namespace MIVEVEX.Xbox.Common.Helpers
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.Xbox.Input;
    using Microsoft.Xna.Framework.GamerServices;

    /// <summary>
    /// Opens guide screens only once the guide is closed, so two never overlap.
    /// </summary>
    public static class NuiGuideHelper
    {
        private static readonly TimeSpan GuidePollInterval = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// Invokes the action with the arguments on the UI thread as soon as the guide is not
        /// visible, checking again every 250 ms while it is.
        /// </summary>
        public static void BeginInvokeWhenGuideNotVisible(Delegate action, params object[] args)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (!GuideIsVisible())
                {
                    action.DynamicInvoke(args);
                    return;
                }

                DispatcherTimer timer = null;
                timer = DispatcherTimerHelper.RepeatEvery(GuidePollInterval, () =>
                {
                    if (!GuideIsVisible())
                    {
                        timer.Stop();
                        action.DynamicInvoke(args);
                    }
                });
            });
        }

        public static bool GuideIsVisible()
        {
            return Guide.IsVisible;
        }

        /// <summary>
        /// Opens the motion sensor troubleshooting screen for the engaged user.
        /// </summary>
        public static void ShowTroubleshooting()
        {
            var engagedUser = Kinect.EngagedUserInformation;
            NuiGuide.ShowTroubleshootingAsync(engagedUser != null ? engagedUser.TrackingId : 0, null);
        }
    }
}
