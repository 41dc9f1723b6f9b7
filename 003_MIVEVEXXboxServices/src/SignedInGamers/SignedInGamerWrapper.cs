/*
 * Wraps an XNA SignedInGamer behind ISignedInGamer, forwarding the gamertag, sign-in state,
 * privileges, player index and presence to the wrapped object. Presence is read and written
 * through the gamer's Presence mode string and property table. Gamer pictures are fetched from the
 * profile once per gamertag and kept as bytes in a static cache shared by every wrapper.
 * Marketplace calls are answered locally without contacting the wrapped gamer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xbox;
using Microsoft.Xbox.Input;
using Microsoft.Xna.Framework.GamerServices;

using MIVEVEX.Xbox.Common.Helpers;

namespace MIVEVEX.Xbox.Services.SignedInGamers
{
    public class SignedInGamerWrapper : ISignedInGamer
    {
        private readonly SignedInGamer realSignedInGamerSubject;
        /// <summary>
        /// Static, so every wrapper for the same gamertag reuses one picture; entries stay for the
        /// life of the process.
        /// </summary>
        private static Dictionary<string, byte[]> _gamerPictures = new Dictionary<string, byte[]>();

        public SignedInGamerWrapper(SignedInGamer signedInGamer)
        {
            realSignedInGamerSubject = signedInGamer;
        }

        public string Gamertag
        {
            get { return realSignedInGamerSubject.Gamertag; }
        }

        public void ShowUpSell()
        {
            // Under Kinect input, the upsell targets the engaged user's tracking id; otherwise the
            // parameterless overload is used.
            if(Kinect.CurrentInputModality == InputModality.Kinect)
            {
                realSignedInGamerSubject.ShowUpSell(Kinect.EngagedUserInformation.TrackingId);
            }
            else
            {
                realSignedInGamerSubject.ShowUpSell();
            }
        }

        public IAsyncResult BeginShowMarketplace(string purchaseOrder, AsyncCallback callback, object state)
        {
            // The callback runs synchronously with a null result before this method returns null;
            // EndShowMarketplace then yields a fixed string.
            callback(null);
            return null;
        }

        public string EndShowMarketplace(IAsyncResult result)
        {
            return "receipt (purchasing disabled)";
        }

        public bool IsSignedInToLive
        {
            get { return realSignedInGamerSubject.IsSignedInToLive; }
        }

        public SignedInGamer RealSubject
        {
            get { return realSignedInGamerSubject; }
        }

        public string PresenceMode
        {
            get
            {
                return realSignedInGamerSubject.Presence.PresenceModeString;
            }
            set
            {
                realSignedInGamerSubject.Presence.PresenceModeString = value;
            }
        }

        public void SetPresenceProperty(string key, string value)
        {
            realSignedInGamerSubject.Presence.Properties[key] = value;
        }

        public string GetPresenceProperty(string key)
        {
            return realSignedInGamerSubject.Presence.Properties[key].ToString();
        }


        public bool AllowPremiumVideo
        {
            get { return realSignedInGamerSubject.Privileges.AllowPremiumVideo; }
        }

        public Stream GamerPicture
        {
            get
            {
                // The first access for a gamertag loads the profile picture and stores its bytes;
                // later accesses skip the profile call.
                if (!_gamerPictures.ContainsKey(Gamertag))
                {
                    var profile = realSignedInGamerSubject.GetProfile();
                    var fromProfile = profile.GetGamerPicture();
                    _gamerPictures[Gamertag] = StreamHelper.Bytes(fromProfile);
                }

                // A fresh MemoryStream over the cached bytes lets each caller read and dispose its
                // own stream without affecting the cache.
                return new MemoryStream(_gamerPictures[Gamertag]);  
            }
        }

        public int PlayerIndex
        {
            // Converts the XNA PlayerIndex enum to its integer value.
            get { return (int)realSignedInGamerSubject.PlayerIndex; }
        }

        public bool AllowUnsafeProgramming
        {
            get { return realSignedInGamerSubject.Privileges.AllowUnsafeProgramming; }
        }

        public bool AllowSocialNetworkAccess
        {
            get { return realSignedInGamerSubject.Privileges.AllowSocialNetworkAccess; }
        }

        public bool AllowPurchaseContent
        {
            get
            {
                return realSignedInGamerSubject.Privileges.AllowPurchaseContent;
            }
        }
    }
}
