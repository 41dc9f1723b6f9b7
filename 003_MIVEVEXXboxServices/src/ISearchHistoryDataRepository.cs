/*
 * Adds search queries to a history and reads the stored list back through a callback.
 */
using System;
using System.Collections.Generic;

namespace MIVEVEX.Xbox.Services
{
    public interface ISearchHistoryDataRepository
    {
        void AddSearchHistory(String query);
        void GetSearchHistory(Action<List<String>> searchHistory);
    }
}
