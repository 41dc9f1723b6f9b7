/*
 * Contract for refreshing the locally cached featured-video list.
 */
namespace MIVEVEX.Xbox.Services.Cache
{
    public  interface ICacheService
    {
        void UpdateFeaturedVideosCache();
    }
}
