/*
 * Stores strings as files inside a named storage container using an asynchronous
 * open-then-callback pattern. Each Write or Read starts opening the container and passes a
 * StorageState, which the callback takes back from result.AsyncState. The callback does the file
 * I/O under one shared lock. A failed attempt increments the state's retry count and starts over
 * with the same state, up to MaxRetries attempts in total.
 */
namespace MIVEVEX.Xbox.Data
{
    using System;
    using System.IO;
    using MIVEVEX.Xbox.Services;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Storage;

    public class LocalStorageProvider : ILocalStorageProvider
    {
        private const string ContainerName = "MIVEVEXDataContainer";
        /// <summary>
        /// Retries starts at 0 and is incremented before the check, so a request gets at most five
        /// attempts: the first one plus four retries.
        /// </summary>
        private const int MaxRetries = 5;

        /// <summary>
        /// Serializes the container callbacks of this instance, so its reads and writes do not
        /// overlap.
        /// </summary>
        private readonly object _lock = new object();

        private StorageDevice _storageDevice;

        /// <summary>
        /// Created lazily on first use and then reused by every later call, including the callbacks
        /// that end each open.
        /// </summary>
        private StorageDevice StorageDevice
        {
            get
            {
                if (this._storageDevice is StorageDevice == false)
                {
                    this._storageDevice = new StorageDevice();
                }

                return this._storageDevice;
            }
        }

        public void Write(string fileName, string data)
        {
            // Only starts the open; the file is written later in OnContainerOpenedForWrite, so
            // this method returns before the data is stored.
            this.StorageDevice
                .BeginOpenContainer(
                    ContainerName,
                    fileName,
                    this.OnContainerOpenedForWrite,
                    new StorageState { Data = data, FileName = fileName });
        }

        /// <summary>
        /// Retry entry point: it reuses the caller's state, so Retries keeps counting instead of
        /// starting again at 0.
        /// </summary>
        public void Write(StorageState state)
        {
            this.StorageDevice
                .BeginOpenContainer(
                    ContainerName,
                    state.FileName,
                    this.OnContainerOpenedForWrite,
                    state);
        }

        private void OnContainerOpenedForWrite(IAsyncResult result)
        {
            var state = result.AsyncState as StorageState;

            lock (this._lock)
            {
                try
                {
                    using (var container = this.StorageDevice.EndOpenContainer(result))
                    {
                        // FileMode.Create replaces any existing file, so each write keeps only the
                        // latest data.
                        using (var stream = container.OpenFile(state.FileName, FileMode.Create))
                        {
                            using (var sw = new StreamWriter(stream))
                            {
                                sw.Write(state.Data);
                                sw.Flush();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // we want to catch all for thread safety
                    // i.e. if we leave this function, we
                    // may lose the storage lock

                    state.Retries++;
                    // The retry is issued while the lock is still held, but it only starts a new
                    // open; its file work happens in a later callback. After the last attempt
                    // fails, the data is dropped and no error is reported.
                    if (state.Retries < MaxRetries)
                    {
                        this.Write(state);
                    }
                }
            }
        }

        public void Read(string fileName, Action<string> onRead)
        {
            // Returns at once; onRead is called later from OnContainerOpenedForRead.
            this.StorageDevice
                .BeginOpenContainer(
                    ContainerName,
                    fileName,
                    this.OnContainerOpenedForRead,
                    new StorageState { OnRead = onRead, FileName = fileName });
        }

        public void Read(StorageState state)
        {
            this.StorageDevice
                .BeginOpenContainer(
                    ContainerName,
                    state.FileName,
                    this.OnContainerOpenedForRead,
                    state);
        }

        private void OnContainerOpenedForRead(IAsyncResult result)
        {
            var state = result.AsyncState as StorageState;
            // Stays empty when the file does not exist or every attempt fails, so the reader
            // cannot tell these cases apart from an empty file.
            var data = string.Empty;

            lock (this._lock)
            {
                try
                {
                    using (var container = this.StorageDevice.EndOpenContainer(result))
                    {
                        if (container.FileExists(state.FileName))
                        { 
                            using (var stream = container.OpenFile(state.FileName, FileMode.Open))
                            {
                                using (var sr = new StreamReader(stream))
                                {
                                    data = sr.ReadToEnd();
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // we want to catch all for thread safety
                    // i.e. if we leave this function, we
                    // may lose the storage lock

                    state.Retries++;
                    if (state.Retries < MaxRetries)
                    {
                        // The retry answers the reader in this attempt's place.
                        this.Read(state);
                        return;
                    }
                }
            }

            // Called outside the lock, so the reader's code does not run while the storage lock is
            // held.
            state.OnRead(data);
        }

        public void Delete(string fileName)
        {
        }

        /// <summary>
        /// One instance travels with a single request through all of its retries; writes use Data
        /// and reads use OnRead.
        /// </summary>
        public class StorageState
        {
            public string FileName { get; set; }

            public string Data { get; set; }

            public Action<string> OnRead { get; set; }

            public int Retries { get; set; }
        }
    }
}
