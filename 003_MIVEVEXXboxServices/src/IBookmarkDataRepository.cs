/*
 * Stores and queries bookmarked media items; the listing across all users is asynchronous and
 * delivers its results through a callback rather than a return value.
 */
using System;
using System.Collections.Generic;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface IBookmarkDataRepository
    {
        void AddBookmark(MediaContentModel contentModel);
        void RemoveBookmark(MediaContentModel contentModel);
        Boolean IsBookmarked(MediaContentModel contentModel);
        void GetBookmarkedContentForAllUsers(
            Action<IEnumerable<MediaContentModel>> actionToInvokeWhenResultIsAvailable);
    }
}
