/*
 * Requests an Xbox authorization token for a player index and resource URN and delivers it through
 * a callback.
 */
using System;
using Microsoft.Xbox.Services;

namespace MIVEVEX.Xbox.Services.XboxAuthorization
{
    public interface IXboxAuthTokenRequestMaker
    {
        void GetTokenAsync(int playerIndex, Uri urn, Action<XboxAuthorizationToken> callback);
    }
}
