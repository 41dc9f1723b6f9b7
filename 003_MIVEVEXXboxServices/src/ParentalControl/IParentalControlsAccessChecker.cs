/*
 * Checks a content rating against parental controls, either synchronously or asynchronously for a
 * given access type with the answer passed to a callback.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace MIVEVEX.Xbox.Services.ParentalControl
{
    public interface IParentalControlsAccessChecker
    {
        bool CanAccess(ContentRating contentRating);
        void CanAccessAsync(ContentAccessType accessType, ContentRating contentRating, Action<bool> callback);
    }
}
