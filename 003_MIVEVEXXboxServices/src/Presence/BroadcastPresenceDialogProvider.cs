/*
 * Shows two system dialogs for sharing: a one-button notice about rich presence, and a
 * video-sharing confirmation for one gamer. Each method subscribes a completion handler, queues
 * the dialog through NuiGuideHelper, and picks the overload that takes the engaged user's tracking
 * id when input is Kinect. The handlers unsubscribe, then post the caller's callback through
 * DispatcherHelper to the end of the UI queue instead of calling it inside the completion event.
 */
using System;
using System.Collections.Generic;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Services.SignedInGamers;
using Microsoft.Xbox.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace MIVEVEX.Xbox.Services.Presence
{
    public class BroadcastPresenceDialogProvider : IBroadcastPresenceDialogProvider
    {
        public void NotifyRichPresenceSharing(string title, string message, List<ISignedInGamer> gamers, Action<bool> callback)
        {
            // There is a single OK button, so the only outcomes are confirming or dismissing the
            // notice.
            var messageBox = new MessageBox { Title = title, Text = message, Buttons = new List<string> { "OK" } };

            messageBox.Completed += MessageBoxCompleted;
            if (Kinect.CurrentInputModality == InputModality.Kinect)
            {
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<int, object>(messageBox.OpenAsync), new object[] { Kinect.EngagedUserInformation.TrackingId, callback });
            }
            else
            {
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<object>(messageBox.OpenAsync), new object[] { callback });
            }
        }

        /// <summary>
        /// The callback receives e.Cancelled, so true means the box was dismissed rather than
        /// confirmed.
        /// </summary>
        private void MessageBoxCompleted(object sender, MessageBoxCompletedEventArgs e)
        {
            MessageBox messageBox = (MessageBox)sender;
            messageBox.Completed -= MessageBoxCompleted;

            DispatcherHelper.BeginInvokeAtEndOfUiQueue(() =>
            {
                var callback = (Action<bool>)e.UserState;
                callback(e.Cancelled);
            });
            
        }

        public void ConfirmVideoSharing(ISignedInGamer gamer, VideoSharingConfirmUserState userState, Action<bool, VideoSharingConfirmUserState> callback)
        {
            VideoSharing.ConfirmationCompleted += VideoSharing_ConfirmationCompleted;

            if(Kinect.CurrentInputModality == InputModality.Kinect)
            {
                // The state and the callback travel together in one VideoSharingAsyncStruct,
                // because the completion event carries only that one user-state object.
                var args = new object[] { gamer.RealSubject, Kinect.EngagedUserInformation.TrackingId, new VideoSharingAsyncStruct { UserState = userState, Callback = callback } };
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<SignedInGamer, int, VideoSharingAsyncStruct>(VideoSharing.ConfirmAsync), args);
            }
            else
            {
                var args = new object[] { gamer.RealSubject, new VideoSharingAsyncStruct { UserState = userState, Callback = callback } };
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<SignedInGamer, VideoSharingAsyncStruct>(VideoSharing.ConfirmAsync), args);
            }
        }

        private void VideoSharing_ConfirmationCompleted(object sender, VideoSharingConfirmationCompletedEventArgs e)
        {
            // A completion whose user state is not a VideoSharingAsyncStruct is ignored and leaves
            // this handler subscribed.
            var userStateStruct = e.UserState as VideoSharingAsyncStruct;
            if (userStateStruct != null)
            {
                VideoSharing.ConfirmationCompleted -= VideoSharing_ConfirmationCompleted;
                DispatcherHelper.BeginInvokeAtEndOfUiQueue(() => userStateStruct.Callback(e.IsEnabled, userStateStruct.UserState));
            }
        }

        private class VideoSharingAsyncStruct
        {
            public VideoSharingConfirmUserState UserState { get; set; }
            public Action<bool, VideoSharingConfirmUserState> Callback { get; set; }
        }
    }
}
