/*
 * Presence and video-sharing dialogs: one notifies a list of gamers about rich-presence sharing,
 * the other asks one gamer to confirm video sharing and passes the user state back.
 */
using System.Collections.Generic;
using MIVEVEX.Xbox.Services.SignedInGamers;

namespace MIVEVEX.Xbox.Services.Presence
{
    public interface IBroadcastPresenceDialogProvider
    {
        void NotifyRichPresenceSharing(string title, string message, List<ISignedInGamer> gamers,
                                       System.Action<bool> callback);

        void ConfirmVideoSharing(ISignedInGamer gamer, VideoSharingConfirmUserState userState, System.Action<bool, VideoSharingConfirmUserState> callback);
    }
}
