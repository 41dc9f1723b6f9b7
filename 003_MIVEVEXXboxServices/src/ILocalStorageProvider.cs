/*
 * Named-file text storage with write and delete, plus a read that delivers its result through a
 * callback.
 */
using System;

namespace MIVEVEX.Xbox.Services
{
    public interface ILocalStorageProvider
    {
        void Write(string fileName, string data);
        void Read(string fileName, Action<string> onRead);
        void Delete(string fileName);
    }
}
