/*
 * Posts a media item to Facebook and reports whether social network access is allowed.
 */
using System;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services.SocialNetwork
{
    public interface ISocialNetworkPostInvoker
    {
        void PostToFacebook(MediaContentModel model, EventArgs eventArgs);
        bool AllowSocialNetworkAccess();
    }
}
