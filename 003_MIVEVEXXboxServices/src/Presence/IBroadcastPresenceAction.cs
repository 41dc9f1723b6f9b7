/*
 * Single action that publishes a presence state.
 */
namespace MIVEVEX.Xbox.Services.Presence
{
    public interface IBroadcastPresenceAction
    {
        void Broadcast();
    }
}
