/*
 * Looks up a deep-linked item by id, with separate success and exception callbacks.
 */
using System;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services
{
    public interface IProgramDataProvider
    {
        void GetDeepLinkedProgram(string id, Action<MediaContentModel> callback, Action<Exception> actionOnException);
    }
}
