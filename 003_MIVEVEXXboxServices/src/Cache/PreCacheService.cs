/*
 * Asks the videos data provider for featured videos once a user has authenticated; the results are
 * discarded here. StartService subscribes to UserAuthenticatedMessage on the default messenger,
 * and the handler removes its own subscription, so only the first authentication after each start
 * triggers the request.
 */
using System.Windows;

using GalaSoft.MvvmLight.Messaging;

using Ninject;

using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Messages;

namespace MIVEVEX.Xbox.Services.Cache
{
    public class PreCacheService : ICacheService, IAppService
    {
        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        private void OnUserAuthenticated(UserAuthenticatedMessage msg)
        {
            // Unsubscribing before the request keeps later authentications from repeating it until
            // StartService registers again.
            Messenger.Default.Unregister<UserAuthenticatedMessage>(this, OnUserAuthenticated);
            
            UpdateFeaturedVideosCache();
        }

        public void UpdateFeaturedVideosCache()
        {
            // The callback ignores the results, so anything kept comes from the provider's own
            // handling of the call.
            VideosDataProvider.GetFeaturedVideos((results) => { });
        }

        public void StartService()
        {
            Messenger.Default.Register<UserAuthenticatedMessage>(this, OnUserAuthenticated);
        }

        public void StopService()
        {
            Messenger.Default.Unregister<UserAuthenticatedMessage>(this, OnUserAuthenticated);
        }
    }
}
