/*
 * Runs a search query and returns a list of core models through a callback.
 */
using System;
using System.Collections.Generic;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface ISearchDataProvider
    {
        void GetSearchResult(string query, Action<List<CoreModel>> callback);
    }
}
