/*
 * Carries state through a video-sharing confirmation and back to its callback: status strings
 * keyed by integer, a current gamer index, two gamer lists and a media content model.
 */
using System.Collections.Generic;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.SignedInGamers;

namespace MIVEVEX.Xbox.Services.Presence
{
    public sealed class VideoSharingConfirmUserState
    {
        /// <summary>
        /// All three collections start empty rather than null, though their setters take any value,
        /// null included.
        /// </summary>
        private Dictionary<int, string> gamerPresenceStatusSet = new Dictionary<int, string>();
        private List<ISignedInGamer> gamersThatShouldSeeSharingNotifications = new List<ISignedInGamer>();
        private List<ISignedInGamer> gamers = new List<ISignedInGamer>();

        public Dictionary<int, string> GamerPresenceStatusSet 
        { 
            get
            { 
                return gamerPresenceStatusSet;
            } 
            set
            {
                gamerPresenceStatusSet = value;
            }
        }

        /// <summary>
        /// Starts at zero; nothing here keeps it within the bounds of Gamers.
        /// </summary>
        public int CurrentGamerIndex { get; set; }

        public List<ISignedInGamer> GamersThatShouldSeeSharingNotifications
        {
            get
            {
                return gamersThatShouldSeeSharingNotifications;
            }
            set
            {
                gamersThatShouldSeeSharingNotifications = value;
            }
        }

        public List<ISignedInGamer> Gamers
        {
            get
            {
                return gamers;
            }
            set
            {
                gamers = value;
            }
        }
        
        public MediaContentModel MediaContentModel { get; set; }
    }
}
