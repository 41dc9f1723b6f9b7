using System.Collections.Generic;
using System.Linq;

using MIVEVEX.Xbox.Common.Authentication;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.InversionOfControl;

using GalaSoft.MvvmLight.Messaging;

using MIVEVEX.Xbox.Services.Messages;

using Microsoft.Xbox.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace MIVEVEX.Xbox.Services.SignedInGamers
{
    /// <summary>
    /// Wraps the console's signed-in gamers, forwards sign-in and sign-out events as messages and
    /// answers privilege questions.
    /// </summary>
    public class SignedInGamersProvider : ISignedInGamersProvider, IAppService
    {
        /// <summary>
        /// Controller port passed to the sign-in UI when there is no spatial input.
        /// </summary>
        private const int FirstControllerPort = 1;

        #region Properties
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// Gets the SignedInGamer linked to this application.
        /// </summary>
        /// <value>The application owner user.</value>
        public ISignedInGamer ApplicationOwnerUser
        {
            get
            {
                // Find out who the MIVEVEX user is:
                SignedInGamerWrapper signedInGamer = null;
                // Repository is resolved only on start, so before that the owner falls back to the
                // first gamer signed in to Live.
                if (AuthenticatedUserRepository != null && AuthenticatedUserRepository.AuthenticatedUser != null)
                {
                    signedInGamer = GetSignedInGamer(AuthenticatedUserRepository.AuthenticatedUser.GamerTag) as SignedInGamerWrapper;
                }


                // Returns null when the authenticated user is not signed in and no gamer is signed
                // in to Live.
                if (signedInGamer == null)
                {
                    // If that didn't work, default to the first available:
                    var xnaSignedInGamer = Gamer.SignedInGamers.Where(g => g.IsSignedInToLive).FirstOrDefault();
                    if (xnaSignedInGamer != null)
                    {
                        signedInGamer = new SignedInGamerWrapper(xnaSignedInGamer);
                    }
                }

                return signedInGamer;
            }
        }

        /// <summary>
        /// Gets the list of ISignedInGamers currently logged into an Xbox 360.
        /// </summary>
        /// <value>The signed-in gamers.</value>
        public List<ISignedInGamer> SignedInGamers
        {
            get
            {
                // A new list of fresh wrappers on every call, so each use of this property takes a
                // new snapshot.
                List<ISignedInGamer> results = new List<ISignedInGamer>();

                Gamer.SignedInGamers.Cast<SignedInGamer>().ToList().ForEach(
                    record =>
                    {
                        results.Add(new SignedInGamerWrapper(record));
                    });

                return results;
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Called when a gamer sucessfully signs out.
        /// </summary>
        /// <remarks>This method serves as an event handler for when Microsoft.Xna.Framework.GamerServices.SignedInGamer has posted a Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs message.</remarks>
        /// <param name="sender">The gamer (<see cref="Microsoft.Xna.Framework.GamerServices.SignedInGamer"/>) whose object raised the event.</param>
        /// <param name="e">The gamer (<see cref="Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs"/>) with state information and event data.</param>
        private void SignedInGamer_SignedOut(object sender, Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs e)
        {
            // Notify listeners that a SignedInGamer has signed out
            Messenger.Default.Send<XboxLiveUserSignedOutMessage>(new XboxLiveUserSignedOutMessage(e.Gamer.Gamertag));
        }

        /// <summary>
        /// Called when a gamer sucessfully signs in.
        /// </summary>
        /// <remarks>This method serves as an event handler for when Microsoft.Xna.Framework.GamerServices.SignedInGamer has posted a Microsoft.Xna.Framework.GamerServices.SignedInEventArgs message.
        ///   When this event is raised, players are SignedInGamers and therefore no longer Guests.</remarks>
        /// <param name="sender">The gamer (<see cref="Microsoft.Xna.Framework.GamerServices.SignedInGamer"/>) whose object raised the event.</param>
        /// <param name="e">The gamer (<see cref="Microsoft.Xna.Framework.GamerServices.SignedInEventArgs"/>) with state information and event data.</param>
        private void SignedInGamer_SignedIn(object sender, Microsoft.Xna.Framework.GamerServices.SignedInEventArgs e)
        {
            // Notify listeners that a SignedInGamer has signed in
            Messenger.Default.Send<XboxLiveUserSignedInMessage>(new XboxLiveUserSignedInMessage(e.Gamer.Gamertag));
        }

        /// <summary>
        /// Displays the SignIn UI. Selects the appropriate sign-in gesture based on the current input modality.
        /// </summary>
        public void ShowSignIn()
        {
            // The Xbox 360 safety requirements require the callingTrackedPlayer indicator is set if the core sign-in gesture is used.
            if (Kinect.CurrentInputModality == InputModality.Spatial)
            {
                // With spatial input the sign-in UI is shown for the engaged tracked user.
                SignedInGamer.ShowSignInForTrackedUser(Kinect.EngagedUserInformation.TrackingId,true);
            }
            else
            {
                // The first controller port constant is used instead of PlayerIndex.One to guarantee global scope.
                SignedInGamer.ShowSignIn(FirstControllerPort, true);
            }
        }
        #endregion Methods

        /// <summary>
        /// Determines if any signed-in gamer has Xbox LIVE access.
        /// </summary>
        /// <returns>True if the required privilege is enabled.</returns>
        public bool SignedInGamersHaveXboxLiveAccess()
        {
            // With no signed-in gamers this is false.
            bool hasXboxLiveAccess = this.SignedInGamers.Any(g => g.IsSignedInToLive);

            return hasXboxLiveAccess;
        }

        /// <summary>
        /// Determines if any gamer has premium video access.
        /// </summary>
        /// <remarks>
        /// This is different than code done in other apps
        /// where all have to have premium
        /// </remarks>
        /// <returns>True if the required privilege is enabled.</returns>
        public bool SignedInGamersHavePremiumVideoAccess()
        {
            // One gamer with premium video is enough for the whole session.
            bool hasPremiumAccess = this.SignedInGamers.Any(g => g.AllowPremiumVideo);

            return hasPremiumAccess;
        }

        /// <summary>
        /// Displays Upsell Screen
        /// </summary>
        public void ShowUpsell()
        {
            // The owner is looked up twice, so a change in between can make the second lookup
            // differ.
            if (this.ApplicationOwnerUser != null)
            {
                this.ApplicationOwnerUser.ShowUpSell();
            }
        }

        /// <summary>
        /// Gets the signed in gamer.
        /// </summary>
        /// <param name="gamerTag">The gamer tag.</param>
        /// <returns>The corresponding signed in gamer.</returns>
        public ISignedInGamer GetSignedInGamer(string gamerTag)
        {
            // Gamertags are compared with an exact, case-sensitive match; no match yields null.
            var signedInGamer = this.SignedInGamers.Where(g => g.Gamertag.Equals(gamerTag)).FirstOrDefault();

            return signedInGamer;
        }

        #region IAppService Members

        /// <summary>
        /// Starts the service.
        /// </summary>
        /// <remarks>Registering to XNA GamerServices events.</remarks>
        public void StartService()
        {
            // XNA GamerServices Event Handlers
            SignedInGamer.SignedIn += this.SignedInGamer_SignedIn;
            SignedInGamer.SignedOut += this.SignedInGamer_SignedOut;

            if (this.AuthenticatedUserRepository == null)
            {
                this.AuthenticatedUserRepository = IoC.Get<IAuthenticatedUserRepository>();
            }
        }

        /// <summary>
        /// Stops the service.
        /// </summary>
        public void StopService()
        {
            SignedInGamer.SignedIn -= this.SignedInGamer_SignedIn;
            SignedInGamer.SignedOut -= this.SignedInGamer_SignedOut;
        }

        #endregion

        /// <summary>
        /// Determines if all signed-in gamers allow unsafe programming.
        /// </summary>
        /// <returns>True if all required privileges are enabled.</returns>
        public bool AllowUnsafeProgramming()
        {
            // All must allow it, so with no signed-in gamers this returns true.
            bool hasAllowUnsafeProgramming = this.SignedInGamers.All(gamer => gamer.AllowUnsafeProgramming);

            return hasAllowUnsafeProgramming;
        }

        /// <summary>
        /// Determines if any signed-in gamer has social network access.
        /// </summary>
        /// <returns>True if the required privilege is enabled for at least one gamer.</returns>
        public bool SignedInGamersHaveSocialNetworkAccess()
        {
            // Any one gamer is enough; with no signed-in gamers this returns false.
            bool hasSocialNetworkAccess = this.SignedInGamers.Any(gamer => gamer.AllowSocialNetworkAccess);

            return hasSocialNetworkAccess;
        }

        /// <summary>
        /// Determines if the purchase software requirements 
        /// have been met to present or create content.
        /// </summary>
        public bool SignedInGamersHavePurchasingEnabled()
        {
            // Throws when there is no application owner, because the owner lookup can return null.
            return this.ApplicationOwnerUser.AllowPurchaseContent;
        }

    }
}
