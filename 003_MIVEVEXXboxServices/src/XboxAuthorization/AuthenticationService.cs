/*
 * Gates the app behind Xbox sign-in and content-provider authentication, steering navigation
 * through Messenger messages. Startup and sign-in messages run each signed-in gamer through
 * OnGamerSignedIn. With authentication on, that step trades a SAML token for an app token and
 * records the resulting user in the repository. HandleSignedInGamerStatusChange shows the sign-in
 * page when there are no gamers or no Live access, and otherwise passes Live gamers without an
 * authenticated user to RedirectToView, which with authentication on opens account linking. When
 * the owner's settings arrive, UserInitializedMessage calls RedirectToView again with success,
 * which routes through the usage-data prompt to a deep link or the home page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Authentication;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Services.DeepLinking;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.SignedInGamers;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Security.XAuth;
using Ninject;

namespace MIVEVEX.Xbox.Services.XboxAuthorization
{
	public class AuthenticationService : IAuthenticationService, IAppService
    {
        [Inject] public IAuthenticationProvider AuthenticationProvider { get; set; }
        [Inject] public ISignedInGamersProvider SignedInGamerProvider { get; set; }
        [Inject] public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }
        [Inject] public IXboxAuthTokenRequestMaker XboxAuthorizationRequest { get; set; }
		[Inject] public IDeepLinkLaunchService LaunchService { get; set; }
		/// <summary>
		/// Resolved from the container on the first sign-in instead of being injected; its
		/// UserSettingsAvailable event is subscribed then, and StartService subscribes only when it
		/// is already set.
		/// </summary>
		private IUserSettingsDataRepository userSettingsDataRepository;

        /// <summary>
        /// The authenticated user the last redirect was made for. RedirectToView compares it by
        /// reference with the repository's current user and does nothing while they match.
        /// </summary>
        private IAuthenticatedUser LastRedirectedUser { get; set; }

        // Set while a Live gamer without an app token is sent to link an account; until then no
        // other redirect takes the app on.
        private bool isAssociating;

        /// <summary>
        /// First prunes stale users. Tokens are then fetched only for a gamer found by gamertag and
        /// signed in to Live; for any other gamer nothing further happens, not even a status check.
        /// The status check runs whether or not a user came back, so a failed lookup can still lead
        /// on to RedirectToView(false).
        /// </summary>
        private void AuthenticateSignedInGamer(string gamerTag)
        {
            RemoveAuthenticatedUsers();
            var gamer = SignedInGamerProvider.GetSignedInGamer(gamerTag);

            if (gamer != null && gamer.IsSignedInToLive)
            {
                GetAuthenticatedUser(gamer.PlayerIndex, authenticatedUser =>
                {
                    if(authenticatedUser != null){
                        authenticatedUser.GamerTag = gamer.Gamertag;
                        authenticatedUser.PlayerIndex = gamer.PlayerIndex;
                        AuthenticatedUserRepository.AddAuthenticatedUser(gamer.Gamertag, authenticatedUser);
                        // A stored user ends the wait for association, letting the next
                        // RedirectToView(true) proceed.
                        isAssociating = false;

                        Messenger.Default.Send(new UserAuthenticatedMessage()
                                               {
                                                    AppToken = authenticatedUser.AppToken, 
                                                    XboxLiveId = authenticatedUser.XboxUserId, 
                                                    GamerTag = gamer.Gamertag
                                    	       });
                    }         
                    HandleSignedInGamerStatusChange(); 

                });
            }
        }

        /// <summary>
        /// With Live access, this drops every stored user whose gamertag is no longer signed in: if
        /// {A, B} are stored and {A, C} are signed in, only B is removed. Without Live access, it
        /// drops the stored entry of each gamer still signed in.
        /// </summary>
        private void RemoveAuthenticatedUsers()
        {
            if (SignedInGamerProvider.SignedInGamersHaveXboxLiveAccess())
            {
                List<string> liveConnectedSignedInGamers = SignedInGamerProvider.SignedInGamers.Select(g => g.Gamertag).ToList();

                var authenticatedXboxUsersList = AuthenticatedUserRepository.AuthenticatedUserGamerTags();
                var authenticatedXboxUsersToRemove = authenticatedXboxUsersList.Except(liveConnectedSignedInGamers);

                foreach (var xboxUser in authenticatedXboxUsersToRemove)
                {
                    AuthenticatedUserRepository.RemoveAuthenticatedUser(xboxUser);
                }
            }
            else
            {
                foreach (var gamer in SignedInGamerProvider.SignedInGamers)
                {
                    AuthenticatedUserRepository.RemoveAuthenticatedUser(gamer.Gamertag);
                }
            }
        }

        /// <summary>
        /// Chains two asynchronous steps: a SAML token for the player index, then an app token from
        /// the provider for that SAML token. The callback gets a user holding the Xbox user id and
        /// app token, or null when either step fails.
        /// </summary>
        private void GetAuthenticatedUser(int playerIndex, Action<AuthenticatedUser> callback)
        {
            GetSamlToken(playerIndex, xboxAuthorizationToken =>
            {
                if (xboxAuthorizationToken != null)
                {
                    AuthenticationProvider.GetAppToken(xboxAuthorizationToken.SamlToken,
                        (success, token) =>
                        {
                            AuthenticatedUser authenticatedUser = null;

                            if (success)
                            {
                                authenticatedUser = new AuthenticatedUser
                                {
                                    XboxUserId = xboxAuthorizationToken.Xuid,
                                    AppToken = token
                                };
                            }

                            callback(authenticatedUser);
                        });
                }
                else
                {
                    callback(null);
                }
            });
        }

        /// <summary>
        /// Requests a token for the player index, scoped to the content-provider URN in Settings;
        /// callers here treat a null token as failure.
        /// </summary>
        public void GetSamlToken(int playerIndex, Action<XboxAuthorizationToken> callback)
        {
            XboxAuthorizationRequest.GetTokenAsync(playerIndex, Settings.ContentProviderAuthenticatedUrn, callback);
        }

        /// <summary>
        /// Links the app owner's console account to the given credentials. Without a SAML token the
        /// result is UnableToRetrieveApplicationToken, any rejected association gives
        /// InvalidUserNamePassword, and success moves on to fetching an app token.
        /// </summary>
        public void AssociateActiveUser(string userName, string password, Action<AssociationResultsStatus> callback)
        {
            GetSamlToken(SignedInGamerProvider.ApplicationOwnerUser.PlayerIndex,
                        xboxAuthorizationToken =>
                        {
                            if (xboxAuthorizationToken != null)
                            {
                                AuthenticationProvider.AssociateUser(xboxAuthorizationToken.SamlToken,
                                                                     userName, password,
                                    (success, response) =>
                                    {
                                        if (success)
                                        {
                                            GetApplicationTokenFromContentProvider(SignedInGamerProvider.ApplicationOwnerUser.Gamertag, xboxAuthorizationToken, callback);
                                        }
                                        else
                                        {
                                            callback(AssociationResultsStatus.InvalidUserNamePassword);
                                        }
                                    });
                            }
                            else
                            {
                                callback(AssociationResultsStatus.UnableToRetrieveApplicationToken);
                            }
                        });
        }

        /// <summary>
        /// The app token fetched here only serves as a success check. On success,
        /// AuthenticateSignedInGamer fetches its own tokens to record the user, and the caller is
        /// told Success right after that call starts.
        /// </summary>
        public void GetApplicationTokenFromContentProvider(string gamerTag, XboxAuthorizationToken xboxAuthorizationToken,
                                                           Action<AssociationResultsStatus> callback)
        {
            AuthenticationProvider.GetAppToken(xboxAuthorizationToken.SamlToken,
                       (success, token) =>
                       {
                           if (success)
                           {
                               AuthenticateSignedInGamer(gamerTag);
                               callback(AssociationResultsStatus.Success);
                           }
                           else
                           {
                               callback(AssociationResultsStatus.UnableToRetrieveApplicationToken);
                           }
                       });
        }

        /// <summary>
        /// The four message handlers stay registered until StopService unregisters the same four.
        /// The settings event is hooked here only if a sign-in has already resolved the repository;
        /// otherwise OnGamerSignedIn hooks it.
        /// </summary>
        public void StartService()
        {
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, OnGamerSignedOut);
            Messenger.Default.Register<XboxLiveUserSignedInMessage>(this, OnGamerSignedIn);
            Messenger.Default.Register<UserInitializedMessage>(this, OnUserInitialized);
            Messenger.Default.Register<ApplicationStartupMessage>(this, OnApplicationStartupMessage);
            if (userSettingsDataRepository != null)
            {
                userSettingsDataRepository.UserSettingsAvailable += UserSettingsDataRepository_UserSettingsAvailable;
            }
        }

        public void OnUserInitialized(UserInitializedMessage msg)
        {
            RedirectToView(true);
        }

        public void OnGamerSignedIn(XboxLiveUserSignedInMessage msg)
        {
            OnGamerSignedIn(msg.GamerTag);
        }

        /// <summary>
        /// The repository is resolved and its event hooked only on the first sign-in. With
        /// authentication off, XAuthService is started and the status check runs straight away,
        /// with no token exchange.
        /// </summary>
        private void OnGamerSignedIn(string gamerTag)
        {
            if (userSettingsDataRepository == null)
            {
                userSettingsDataRepository = IoC.Get<IUserSettingsDataRepository>();
                userSettingsDataRepository.UserSettingsAvailable +=UserSettingsDataRepository_UserSettingsAvailable;
            }

            if (Settings.IsAuthenticationEnabled)
            {
                AuthenticateSignedInGamer(gamerTag);
            }
            else
            {
                XAuthService.Start(Settings.BypassNSALCheck);
                HandleSignedInGamerStatusChange();
            }
        }

        /// <summary>
        /// With signed-in Live gamers, this redirects only when no user is authenticated yet; once
        /// a user is authenticated, nothing navigates.
        /// </summary>
        private void HandleSignedInGamerStatusChange()
        {
            if (SignedInGamerProvider.SignedInGamers.Count > 0 && SignedInGamerProvider.SignedInGamersHaveXboxLiveAccess())
            {
                if (AuthenticatedUserRepository.AuthenticatedUser == null)
                {
                    RedirectToView(false);
                }
            }
            else
            {
                Messenger.Default.Send(new NavigateToMessage(Pages.SignInPage));
            }
        }

        /// <summary>
        /// Forgetting the last redirected user when that gamer leaves lets RedirectToView act again
        /// for whoever is authenticated next.
        /// </summary>
        public void OnGamerSignedOut(XboxLiveUserSignedOutMessage msg)
        {
            if(LastRedirectedUser != null && LastRedirectedUser.GamerTag == msg.GamerTag)
            {
                LastRedirectedUser = null;
            }

            RemoveAuthenticatedUsers();
            HandleSignedInGamerStatusChange();
        }


        /// <summary>
        /// Only the application owner's settings count; settings for other gamers, or with no
        /// gamer, send nothing.
        /// </summary>
        void UserSettingsDataRepository_UserSettingsAvailable(object sender, UserSettingsAvailableEventArgs e)
        {
            if (e.Gamer != null && e.Gamer.Gamertag == SignedInGamerProvider.ApplicationOwnerUser.Gamertag)
            {
                Messenger.Default.Send(new UserInitializedMessage());
            }
        }

        /// <summary>
        /// Here it is called with true once the owner's settings are ready, and with false from the
        /// status check when no user is authenticated. The reference guard drops a repeated call
        /// for the same user. LastRedirectedUser is set before the branches, so the sign-in page
        /// path also counts as a redirect.
        /// </summary>
        public void RedirectToView(bool success)
        {
            if (LastRedirectedUser == null ||
                LastRedirectedUser != AuthenticatedUserRepository.AuthenticatedUser)
            {
                // Until the account is linked only the association leads on. A gamer not yet asked
                // about usage data answers first; the answer sends UserInitializedMessage back here.
                if (success && isAssociating)
                {
                    return;
                }
                // Returning before LastRedirectedUser is set keeps the guard open for the
                // UserInitializedMessage that follows the usage-data answer.
                if (success && !userSettingsDataRepository.PromptedUserForUsageData)
                {
                    Messenger.Default.Send(new NavigateToMessage(Pages.UsageSettingPage));
                    return;
                }

                LastRedirectedUser = AuthenticatedUserRepository.AuthenticatedUser;

                if(success)
                {
                    // The launch service is resolved from the container again each time, replacing
                    // the injected value.
                    LaunchService = IoC.Get<IDeepLinkLaunchService>();
                    if(LaunchService.IsApplicationLaunchedDeepLinked)
                    {
                        LaunchService.LaunchDeepLink();
                    }
                    else
                    {
                        Messenger.Default.Send(new NavigateToMessage(Pages.HomePage));
                    }
                }
                else if (SignedInGamerProvider.SignedInGamersHaveXboxLiveAccess())
                {
                    // With authentication on, a Live gamer who got no app token links an account
                    // first; the association authenticates the gamer again.
                    if (Settings.IsAuthenticationEnabled)
                    {
                        isAssociating = true;
                        Messenger.Default.Send(new NavigateToMessage(Pages.AssociateUserPage));
                        return;
                    }
                    LaunchService = IoC.Get<IDeepLinkLaunchService>();
                    if(LaunchService.IsApplicationLaunchedDeepLinked)
                    {
                        LaunchService.LaunchDeepLink();
                    }
                    else
                    {
                        Messenger.Default.Send(new NavigateToMessage(Pages.HomePage));
                    }
                }
                else 
                { 
                    // Reached with neither success nor Live access.
                    Messenger.Default.Send(new NavigateToMessage(Pages.SignInPage));
                }
            }
        }

        public void StopService()
        {
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, OnGamerSignedOut);
            Messenger.Default.Unregister<XboxLiveUserSignedInMessage>(this, OnGamerSignedIn);
            Messenger.Default.Unregister<UserInitializedMessage>(this, OnUserInitialized);
            Messenger.Default.Unregister<ApplicationStartupMessage>(this, OnApplicationStartupMessage);
            if (userSettingsDataRepository != null)
            {
                userSettingsDataRepository.UserSettingsAvailable -= UserSettingsDataRepository_UserSettingsAvailable;
            }
        }

        /// <summary>
        /// The engaged user index is stored before any gamer is processed. Each gamer already
        /// signed in at startup then goes through the same path as a fresh sign-in.
        /// </summary>
        void OnApplicationStartupMessage(ApplicationStartupMessage msg)
        {
            AuthenticatedUserRepository.EngagedUserIndex = msg.EngagedUserIndex; 

            foreach (var gamer in SignedInGamerProvider.SignedInGamers)
            {
                OnGamerSignedIn(gamer.Gamertag);
            }

            // With nobody signed in there is no sign-in to follow, so the gate shows the sign-in page.
            if (SignedInGamerProvider.SignedInGamers.Count == 0)
            {
                HandleSignedInGamerStatusChange();
            }
        }
    }
}
