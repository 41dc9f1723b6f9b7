/*
 * Associates the active user with an account by name and password, reporting an association
 * status.
 */
using System;

namespace MIVEVEX.Xbox.Services.XboxAuthorization
{
    public interface IAuthenticationService
    {
        void AssociateActiveUser(string userName, string password, Action<AssociationResultsStatus> callback);
    }
}
