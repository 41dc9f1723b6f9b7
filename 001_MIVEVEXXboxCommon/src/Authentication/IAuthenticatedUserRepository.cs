namespace MIVEVEX.Xbox.Common.Authentication
{
    using System.Collections.Generic;

    /// <summary>
    /// AuthenticatedUser is a computed choice among the users, not a stored value; see the
    /// implementation for the order.
    /// </summary>
    public interface IAuthenticatedUserRepository
    {
        #region Properties

        /// <summary>
        /// Gets or sets the engaged user index. This index is the one that is used by kinect to represent the user that was detected by Kinect
        /// </summary>
        int EngagedUserIndex { get; set; }

        /// <summary>
        /// Returns the gamertag of the user that was last authenticated.
        /// </summary>
        string CurrentlyAuthenticatedUserGamerTag { get; set; }

        #endregion

        void AddAuthenticatedUser(string gamerTag, IAuthenticatedUser authenticatedUser);

        void RemoveAuthenticatedUser(string gamerTag);

        IAuthenticatedUser GetAuthenticatedUserByGamerTag(string gamerTag);

        List<string> AuthenticatedUserGamerTags();

        #region Properties

        /// <summary>
        /// Reading it may update CurrentlyAuthenticatedUserGamerTag.
        /// </summary>
        IAuthenticatedUser AuthenticatedUser { get; }

        #endregion

    }
}
