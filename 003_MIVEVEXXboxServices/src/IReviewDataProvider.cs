/*
 * Fetches a game model by its legacy id through a callback.
 */
using System;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface IReviewDataProvider
    {
        void GetReview(string legacyId, Action<GameModel> callback);
    }
}
