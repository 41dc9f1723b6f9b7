/*
 * Outcomes of an account association, from success to specific failure reasons.
 */
namespace MIVEVEX.Xbox.Services.XboxAuthorization
{
    public enum AssociationResultsStatus
    {
        Success, InvalidUserName, InvalidUserNamePassword, UnableToRetrieveApplicationToken, SocialConnectionAlreadyAssociated
    }
}
