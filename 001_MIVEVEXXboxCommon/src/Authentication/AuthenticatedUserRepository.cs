/*
 * Keeps the signed-in users keyed by gamertag and decides which one counts as the active user.
 * Adding and removing users edits the dictionary. Removing a user also clears the engaged player
 * index when that user held it. The AuthenticatedUser getter picks a user by priority, then stores
 * that user's gamertag in CurrentlyAuthenticatedUserGamerTag and flags the user as application
 * owner, so every read changes state that steers later reads.
 */
namespace MIVEVEX.Xbox.Common.Authentication
{
    using System.Collections.Generic;
    using System.Linq;

    public class AuthenticatedUserRepository : IAuthenticatedUserRepository
    {
        #region Private Members

        /// <summary>
        /// Marks that no user is engaged. EngagedUserIndex starts at this value, and while it holds
        /// it the getter skips the engaged-user step.
        /// </summary>
        private const int InvalidPlayerIndex = 254;

        private Dictionary<string, IAuthenticatedUser> authenticatedUsers = new Dictionary<string, IAuthenticatedUser>();
        private int engagedUserIndex = InvalidPlayerIndex;
        private string currentlyAuthenticatedUserGamerTag = string.Empty;

        #endregion

        #region Properties

        public int EngagedUserIndex
        {
            get { return engagedUserIndex; }
            set { engagedUserIndex = value; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so entries removed through it skip the
        /// engaged-index reset in RemoveAuthenticatedUser; the setter swaps out the whole store.
        /// </summary>
        public Dictionary<string, IAuthenticatedUser> Users
        {
            get
            {
                return authenticatedUsers;
            }
            set { authenticatedUsers = value; }
        }

        /// <summary>
        /// Returns the gamertag of the user that was last authenticated.
        /// </summary>
        public string CurrentlyAuthenticatedUserGamerTag
        {
            get { return currentlyAuthenticatedUserGamerTag; }
            set { currentlyAuthenticatedUserGamerTag = value; }
        }

        #endregion

        public void AddAuthenticatedUser(string gamerTag, IAuthenticatedUser authenticatedUser)
        {
            // On a duplicate gamertag the first entry stays and the new one is dropped without
            // notice; a null gamertag makes the dictionary throw ArgumentNullException.
            if (!authenticatedUsers.ContainsKey(gamerTag))
            {
                authenticatedUsers.Add(gamerTag, authenticatedUser);
            }
        }

        public void RemoveAuthenticatedUser(string gamerTag)
        {
            if (authenticatedUsers.ContainsKey(gamerTag))
            {
                if (EngagedUserIndex != InvalidPlayerIndex)
                {
                    IAuthenticatedUser removedUser = this.GetAuthenticatedUserByGamerTag(gamerTag);
                    if (removedUser != null)
                    {
                        // Only the engaged index is reset, and only when it equals the removed
                        // user's PlayerIndex; the remembered gamertag is kept, but the getter
                        // checks ContainsKey before using it.
                        if (removedUser.PlayerIndex == EngagedUserIndex)
                        {
                            EngagedUserIndex = InvalidPlayerIndex;
                        }
                    }
                }

                authenticatedUsers.Remove(gamerTag);
            }
        }

        public IAuthenticatedUser GetAuthenticatedUserByGamerTag(string gamerTag)
        {
            // Stays null when the gamertag is not stored.
            IAuthenticatedUser userToReturn = null;
            if (Users.ContainsKey(gamerTag))
            {
                userToReturn = Users[gamerTag];
            }

            return userToReturn;
        }

        public List<string> AuthenticatedUserGamerTags()
        {
            // ToList copies the keys, so the returned list does not follow later adds or removals.
            return authenticatedUsers.Keys.ToList();
        }

        public IAuthenticatedUser AuthenticatedUser
        {
            get
            {
                IAuthenticatedUser user = null;

                // Prefer the kinect user if one is engaged
                if (EngagedUserIndex != InvalidPlayerIndex && Users.Values.Any(u => u.PlayerIndex == EngagedUserIndex))
                {
                    // Priority runs engaged player index, then remembered gamertag, then a user
                    // flagged as owner, then whichever user the dictionary enumerates first.
                    // Example: A has PlayerIndex 0, B has 1 and EngagedUserIndex is 1, so B wins
                    // even when the remembered tag is A.
                    user = Users.Values.Where(u => u.PlayerIndex == EngagedUserIndex).FirstOrDefault();
                }

                // Allow for players to be logged in as a local and remote profile. The currently displayed profile will be prefered.
                if (user == null && !string.IsNullOrEmpty(currentlyAuthenticatedUserGamerTag) && authenticatedUsers.ContainsKey(currentlyAuthenticatedUserGamerTag))
                {
                    user = Users[currentlyAuthenticatedUserGamerTag];
                }

                if (user == null)
                {
                    user = Users.Values.Where(u => u.IsApplicationOwnerUser).FirstOrDefault();                    
                }

                // If there is no kinect engaged user or application owner user, just fetch the first user
                if (user == null)
                {
                    user = Users.Values.FirstOrDefault();
                }

                if (user != null)
                {
                    currentlyAuthenticatedUserGamerTag = user.GamerTag;
                    // Storing the tag and setting the flag make later reads return this user
                    // through the second step, unless an engaged user takes precedence or the user
                    // is removed; with no users the tag is emptied and null is returned.
                    user.IsApplicationOwnerUser = true;
                }
                else
                {
                    currentlyAuthenticatedUserGamerTag = string.Empty;
                }

                return user;
            }
        }
    }
}
