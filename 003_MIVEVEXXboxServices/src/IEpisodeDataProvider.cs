/*
 * Episode lookups by series or program that return their results through callbacks; the
 * most-recent lookup also takes a predicate that tests each episode for parental-control access.
 */
using System;
using System.Collections.Generic;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface IEpisodeDataProvider
    {
        void GetMostRecentEpisode(SeriesModel series, 
            Action<EpisodeModel> callback, Func<EpisodeModel, bool> isParentalControlAccessible);
        void GetEpisodes(SeriesModel series, int maxEpisodesToReturn, Action<List<EpisodeModel>> callback);
        void GetEpisodes(ProgramModel program, Action<List<EpisodeModel>> callback);
    }
}
