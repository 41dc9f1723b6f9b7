namespace MIVEVEX.Xbox.Common.Authentication
{
    /// <summary>
    /// A signed-in gamer with the application token. Compared by reference.
    /// </summary>
    public class AuthenticatedUser : IAuthenticatedUser
    {
        public long XboxUserId { get; set; }

        public string AppToken { get; set; }

        public bool IsApplicationOwnerUser { get; set; }

        public string GamerTag { get; set; }

        public int PlayerIndex { get; set; }
    }
}
