/*
 * Publishes presence either for browsing or for watching a given media item.
 */
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services.Presence
{
    public interface IPresenceService
    {
        void BroadcastBrowsingPresence();
        void BroadcastVideoPresence(MediaContentModel mediaContentModel);
    }
}
