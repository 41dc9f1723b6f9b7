/*
 * Sets presence for the signed-in gamers while a video plays, after asking each one whether to
 * share what they are watching. Broadcast builds one VideoSharingConfirmUserState and hands it to
 * ConfirmGamerVideoSharing. That method shows a dialog for the gamer at CurrentGamerIndex; inside
 * the dialog's callback it records that gamer's status, advances the index and calls itself again,
 * so gamers are asked one at a time in list order. Once the index passes the end, the collected
 * statuses are written to the gamers, and those who enabled sharing without having been told
 * before get one combined notice.
 */
using System.Globalization;
using System.Text;

using Ninject;

using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.SignedInGamers;

namespace MIVEVEX.Xbox.Services.Presence
{
    public class BroadcastPlaybackPresenceAction : IBroadcastPresenceAction
    {
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public IBroadcastPresenceDialogProvider BroadcastPresenceDialogProvider { get; set; }

        [Inject]
        public IUserSettingsDataRepository UserSettingsDataRepository { get; set; }

        private readonly MediaContentModel mediaContentModel;
        
        /// <summary>
        /// Localization keys: the first names a format string with one placeholder, filled with
        /// either the video title or the private suffix.
        /// </summary>
        public static readonly string PresenceVideoWatchingStatusKey = "PresenceVideoWatchingStatus";
        public static readonly string PresenceVideoPrivateSuffixKey = "PresenceVideoPrivateSuffix";

        /// <summary>
        /// Both constructors pass the instance to IoC.Buildup; Broadcast depends on the [Inject]
        /// properties, so this must happen before it runs.
        /// </summary>
        public BroadcastPlaybackPresenceAction()
        {
            IoC.Buildup(this);
        }

        public BroadcastPlaybackPresenceAction( MediaContentModel mediaContentModel )
        {
            this.mediaContentModel = mediaContentModel;
            IoC.Buildup(this);
        }
        
        public void Broadcast()
        {
            // The walk starts at index 0 over the provider's current gamer list; the same state
            // object is passed along the whole chain.
            var userState = new VideoSharingConfirmUserState
                            {
                                MediaContentModel = mediaContentModel, 
                                CurrentGamerIndex = 0,
                                Gamers = SignedInGamersProvider.SignedInGamers

            };

            ConfirmGamerVideoSharing(userState);
        }

        private void ConfirmGamerVideoSharing(VideoSharingConfirmUserState userStateInput)
        {
            // With three gamers, indices 0, 1 and 2 get dialogs; after the third callback the
            // index is 3, 3 <= 2 fails, and the else branch finishes. With no gamers, 0 <= -1
            // fails and control goes straight to the else branch.
            if (userStateInput.CurrentGamerIndex <= (userStateInput.Gamers.Count - 1))
            {
                var gamer = userStateInput.Gamers[userStateInput.CurrentGamerIndex];

                BroadcastPresenceDialogProvider.ConfirmVideoSharing(gamer, userStateInput, (isEnabled, userState) =>
                                                        {
                                                            // Both statuses use the same template: a shared one
                                                            // gets the title, a private one gets the localized
                                                            // suffix in its place.
                                                            var presenceStatusString =
                                                                Localization.GetByLocalizationKey(
                                                                    PresenceVideoWatchingStatusKey);
                                                            var videoTitle = GetMediaContentPresenceTitle(userState.MediaContentModel);
                                                            var myPresenceStatus =
                                                                string.Format(CultureInfo.CurrentCulture,
                                                                              presenceStatusString, videoTitle);

                                                            var privateSuffix = Localization.GetByLocalizationKey(PresenceVideoPrivateSuffixKey);
                                                            var privatePresenceStatus
                                                                = string.Format(CultureInfo.CurrentCulture,
                                                                                presenceStatusString,
                                                                                privateSuffix);
                                                            // Keyed by gamer index; each index is visited once,
                                                            // so Add never meets a duplicate key during one
                                                            // walk.
                                                            userState.GamerPresenceStatusSet.Add(userState.CurrentGamerIndex,
                                                                                                 isEnabled
                                                                                                     ? myPresenceStatus
                                                                                                     : privatePresenceStatus);

                                                            // Only gamers who chose to share and have no stored
                                                            // notified flag are queued for the one-time notice.
                                                            if (isEnabled && !UserSettingsDataRepository.GetNotifiedPresenceSharingForGamer(userStateInput.Gamers[userState.CurrentGamerIndex].Gamertag))
                                                            {
                                                                userState.GamersThatShouldSeeSharingNotifications.Add(userStateInput.Gamers[userState.CurrentGamerIndex]);
                                                            }

                                                            // Advancing the index before the recursive call is
                                                            // what ends the chain, because the next call
                                                            // compares it with the list length.
                                                            userState.CurrentGamerIndex += 1;
                                                            ConfirmGamerVideoSharing(userState);
                                                        });

            }
            else
            {
                // Statuses are applied only after every dialog has answered, so no gamer's
                // presence changes partway through the walk.
                foreach (var gamerIndex in userStateInput.GamerPresenceStatusSet.Keys)
                {
                    var gamer = userStateInput.Gamers[gamerIndex];
                    gamer.PresenceMode = PresenceService.PresenceModeString;
                    gamer.SetPresenceProperty(PresenceService.PresenceStatus, userStateInput.GamerPresenceStatusSet[gamerIndex]);
                }

                if (userStateInput.GamersThatShouldSeeSharingNotifications.Count > 0)
                {
                    var sb = new StringBuilder();

                    // Joins gamertags with commas and no trailing comma, so ["A", "B"] becomes
                    // "A,B".
                    for (int i = 0; i <= userStateInput.GamersThatShouldSeeSharingNotifications.Count - 1; i++)
                    {
                        sb.Append(userStateInput.GamersThatShouldSeeSharingNotifications[i].Gamertag);
                        if (i != userStateInput.GamersThatShouldSeeSharingNotifications.Count - 1)
                        {
                            sb.Append(",");
                        }
                    }

                    var notificationMessage = string.Format(CultureInfo.InvariantCulture, Localization.GetByLocalizationKey("PresenceSharingNotificationMessage"), sb);
                    // A 300-character message is cut to its first 255 characters; one of exactly
                    // 255 is left as is.
                    if(notificationMessage.Length > 255)
                    {
                        notificationMessage = notificationMessage.Substring(0, 255);
                    }

                    BroadcastPresenceDialogProvider.NotifyRichPresenceSharing(Localization.GetByLocalizationKey("PresenceSharingNotificationTitle"), notificationMessage, userStateInput.GamersThatShouldSeeSharingNotifications, result =>
                    {
                        // After the notice, each listed gamer is marked as notified so later
                        // broadcasts skip them; the dialog's result is not examined.
                        foreach(var gamer in userStateInput.GamersThatShouldSeeSharingNotifications)
                        {
                            if (!UserSettingsDataRepository.GetNotifiedPresenceSharingForGamer(gamer.Gamertag))
                            {
                                UserSettingsDataRepository.SetNotifiedPresenceSharingForGamer(gamer.Gamertag);
                            }
                        }
                    });
                }
            }
        }

        public string GetMediaContentPresenceTitle(MediaContentModel contentModel)
        {
            var episodeContentModel = contentModel as EpisodeModel;
            // An episode reports its SeriesName; any other model reports its own Title.
            if (episodeContentModel == null)
                return contentModel.Title;

            return episodeContentModel.SeriesName;
        }
    }
}
