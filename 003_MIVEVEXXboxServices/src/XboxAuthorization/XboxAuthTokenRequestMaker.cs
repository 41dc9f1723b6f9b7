using System;
using Microsoft.Xbox.Security.XAuth;
using MIVEVEX.Xbox.Common;

namespace MIVEVEX.Xbox.Services.XboxAuthorization
{
    public class XboxAuthTokenRequestMaker : IXboxAuthTokenRequestMaker
    {
        /// <summary>
        /// Signals failure by calling the callback with null, when starting the request throws or
        /// the request completes without a token.
        /// </summary>
        public void GetTokenAsync(int playerIndex, Uri urn, Action<XboxAuthorizationToken> callback)
        {
            XAuthService.Start(Settings.BypassNSALCheck);
            var request = new XAuthTokenRequest();
            // The handler is attached before the request starts so a quick completion is not
            // missed.
            request.Completed += (obj, args) => callback(args.Token == null ? null : new XboxAuthorizationToken { Xuid = (long)args.Token.UserId, SamlToken = args.Token.GetBytes() });
            try
            {
                request.GetTokenAsync(playerIndex, urn);
            }
            catch (Exception)
            {
                callback(null);
            }
        }
    }
}
