using System.Diagnostics.CodeAnalysis;

using GalaSoft.MvvmLight.Messaging;

using MIVEVEX.Xbox.Services.Messages;

using MIVEVEX.Xbox.Common.Presence;

using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services.Presence
{
    /// <summary>
    /// Presence Service - user's current status in real time
    /// (e.g. "Viewing the MIVEVEX Xbox 360 app.", "Watching video: Star Wars The Old Republic Trailer - The Master of Ages",
    ///  "No Refunds: Walkthrough, Part 2 - Festering Pit")
    /// </summary>
    public class PresenceService : IPresenceService, IAppService
    {
        /// <summary>
        /// Platform defined string to be sent with a non-media presence broadcast.
        /// </summary>
        [SuppressMessage("MIVEVEX.NORROVIO.Source", "CA2211:NonConstantFieldsShouldNotBeVisible",
            Justification = "This is a Platform defined string provided by them.")]
        public static readonly string PresenceStatus = "PRESENCESTATUS";

        /// <summary>
        /// Platform defined string to signal that the user is engaging in a non-content activity (browsing your application)
        /// </summary>
        /// <remarks>
        /// According to the VideoPresence documentation, "Set to 0 to signal the service that the game is being played, 
        /// or set to 1 to signal that the game is being watched." Note the lack of documentation on how to signal that an application is 
        /// being browsed. Works in the same manner as a Game and so it should be set to 0 to signal an application is being browsed. 
        /// Details will be posted to DevCode as they are finalized.
        /// </remarks>
        [SuppressMessage("MIVEVEX.NORROVIO.Source", "CA2211:NonConstantFieldsShouldNotBeVisible",
            Justification = "This is a Platform defined string provided by them.")]
        public static readonly string PresenceModeString = "UsageMode";

        /// <summary>
        /// Stores the last presence broadcaster action to be used in the event that a presence is broadcast but the user is not signed in.
        /// </summary>
        private IBroadcastPresenceAction lastPresenceAction;

        #region IAppService Members
        /// <summary>
        /// Starts the service.
        /// </summary>
        public void StartService()
        {
            // The true flag also delivers signed-in messages sent as derived types.
            MessengerInstance.Register<XboxLiveUserSignedInMessage>(this, true, this.OnXboxLiveUserSignedInMessage);
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            MessengerInstance.Unregister<XboxLiveUserSignedInMessage>(this, this.OnXboxLiveUserSignedInMessage);
        }
        #endregion
        #region IPresenceService Members
        /// <summary>
        /// Broadcasts the browsing presence.
        /// </summary>
        public void BroadcastBrowsingPresence()
        {
            // Create and broadcast the browsing presence.
            this.lastPresenceAction = new BroadcastBrowingPresenceAction();
            // The action is kept before broadcasting so it can be sent again if no one was signed
            // in yet.
            lastPresenceAction.Broadcast();
        }

        /// <summary>
        /// Broadcasts the video presence.
        /// </summary>
        /// <param name="mediaContentModel">The media content model.</param>
        public void BroadcastVideoPresence(MediaContentModel mediaContentModel)
        {
            // Create and broadcast the playback presence.
            this.lastPresenceAction = new BroadcastPlaybackPresenceAction(mediaContentModel);
            lastPresenceAction.Broadcast();
        }

        #endregion "IPresenceService Members"
        /// <summary>
        /// Gets the messenger instance.
        /// </summary>
        /// <value>The messenger instance.</value>
        public IMessenger MessengerInstance
        {
            get
            {
                // Always the shared default messenger, so registering and unregistering act on the
                // same instance.
                return Messenger.Default;
            }
        }

        /// <summary>
        /// Broadcasts a presence after a user signs in.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        private void OnXboxLiveUserSignedInMessage(XboxLiveUserSignedInMessage msg)
        {
            // Before any broadcast was made, a sign-in produces a browsing presence, which also
            // becomes the remembered action.
            if (this.lastPresenceAction == null)
            {
                // If we don't have a last action, default to a browsing presence.
                this.BroadcastBrowsingPresence();
            }
            else
            {
                // We know the user is now signed in, so we can rebroadcast the presence.
                this.lastPresenceAction.Broadcast();
            }
        }
    }
}
