/*
 * Catalogue queries that return video lists, series and single items through callbacks instead of
 * return values. The lists cover featured, category, related and most popular videos, and
 * upcoming, past and current live events. Single lookups by id serve deep linking, and the
 * playlist lookup passes both the videos and the playlist name to its callback.
 */
using System;
using System.Collections.Generic;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface IVideosDataProvider
    {
        void GetFeaturedVideos(Action<List<MediaContentModel>> callback);
        void GetAllVideoSeries(Action<List<SeriesModel>> callback);
        void GetVideos(string category, Action<List<MediaContentModel>> callback);
        void GetRelatedVideos(string id, Action<List<MediaContentModel>> callback);
        void GetUpcomingLiveEvents(Action<List<MediaContentModel>> callback);
        void GetPastLiveEvents(Action<List<MediaContentModel>> callback);
        void GetLiveEvents(Action<List<MediaContentModel>> callback);
        void GetMostPopularVideos(Action<List<MediaContentModel>> callback);
        void GetVideo(string id, Action<MediaContentModel> callback);
        void GetSeries(string id, Action<SeriesModel> callback);
        void GetPlaylistVideos(string playlistId, Action<List<MediaContentModel>, string> callback);
    }
}
