/*
 * Account association and application-token requests that take a SAML token and report back
 * through a bool-and-string callback.
 */
using System;

namespace MIVEVEX.Xbox.Services
{
    public interface IAuthenticationProvider
    {
        void AssociateUser(byte[] samlToken, string userName, string password, Action<bool, string> callback);
        void GetAppToken(byte[] samlToken, Action<bool, string> callback);
    }
}
