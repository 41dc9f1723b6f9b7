/*
 * Settable data for one signed-in user: Xbox id, app token, gamertag, player index and owner flag.
 */
namespace MIVEVEX.Xbox.Common.Authentication
{
    public interface IAuthenticatedUser
    {
        long XboxUserId { get; set; }
        string AppToken { get; set; }
        bool IsApplicationOwnerUser { get; set; }
        string GamerTag { get; set; }
        int PlayerIndex { get; set; }
    }
}
