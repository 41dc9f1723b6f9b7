/*
 * Keeps per-gamer settings, in-memory playback progress, completion marks and search history, and
 * serves a featured playlist as the bookmark list. StartService subscribes to sign-in, sign-out
 * and authentication messages, then seeds the users dictionary from gamers already signed in to
 * Live; StopService removes those subscriptions. Each added gamer gets a placeholder UserModel at
 * once. Their stored file is then read through a callback and, if it deserializes, replaces the
 * placeholder. Usage-data and presence-sharing flags are written back to the gamer's file, while
 * progress, completion and search history live only in memory and are shared by every user.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Authentication;
using MIVEVEX.Xbox.Common.Network;
using MIVEVEX.Xbox.Common.Serialization;
using MIVEVEX.Xbox.Data.Helpers;
using MIVEVEX.Xbox.Data.Models;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.SignedInGamers;
using Ninject;

#endregion

namespace MIVEVEX.Xbox.Data
{
    public class UserDataRepository : IBookmarkDataRepository, IPlaybackProgressDataRepository, IAppService,
                                      IUserSettingsDataRepository, ISearchHistoryDataRepository
    {
        public event EventHandler<UserSettingsAvailableEventArgs> UserSettingsAvailable;

        /// <summary>
        /// Keyed by gamertag; an entry may still be the placeholder until its file has been read.
        /// </summary>
        private readonly Dictionary<string, UserModel> users = new Dictionary<string, UserModel>();
        /// <summary>
        /// Keyed by program Id alone, not by gamer, so every user shares the same positions, and
        /// they are lost with the instance.
        /// </summary>
        private readonly Dictionary<string, TimeSpan> progressLookup = new Dictionary<string, TimeSpan>();
        /// <summary>
        /// SetCompleted adds without checking, so an Id marked twice is stored twice, and one
        /// RemoveCompleted call removes only one occurrence, leaving it reported as completed.
        /// </summary>
        private readonly List<string> completedVideosList = new List<string>();
        /// <summary>
        /// Ordered newest first and capped at seven entries by AddSearchHistory.
        /// </summary>
        private readonly List<string> searchHistoryList = new List<string>();

        #region Public Properties

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by callers affect this
        /// repository directly.
        /// </summary>
        public Dictionary<string, UserModel> Users
        {
            get { return users; }
        }

        [Inject]
        public ILocalStorageProvider LocalStorageProvider { get; set; }

        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public ISerialization Serialization { get; set; }

        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        #endregion

        #region IService Implementation

        public void StartService()
        {
            Messenger.Default.Register<XboxLiveUserSignedInMessage>(this, OnXboxLiveUserSignedIn);
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, OnXboxLiveUserSignedOut);
            Messenger.Default.Register<UserAuthenticatedMessage>(this, OnUserAuthenticated);

            var signedInGamers = this.SignedInGamersProvider.SignedInGamers;
            // Gamers not signed in to Live are skipped here; a later sign-in or authentication
            // message adds them.
            foreach (var gamer in signedInGamers)
            {
                if (gamer.IsSignedInToLive)
                {
                    this.AddUserToUsersCollection(gamer.Gamertag);
                }
            }
        }

        public void StopService()
        {
            Messenger.Default.Unregister<XboxLiveUserSignedInMessage>(this, OnXboxLiveUserSignedIn);
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, OnXboxLiveUserSignedOut);
            Messenger.Default.Unregister<UserAuthenticatedMessage>(this, OnUserAuthenticated);
        }

        private void OnXboxLiveUserSignedIn(XboxLiveUserSignedInMessage obj)
        {
            this.AddSignedInGamerToUserCollection(obj.GamerTag);
        }

        /// <summary>
        /// Sign-in and authentication messages both route here, and it asks the provider again, so
        /// an unknown gamer (null) or one not signed in to Live is ignored.
        /// </summary>
        private void AddSignedInGamerToUserCollection(string gamerTag)
        {
            var gamer = this.SignedInGamersProvider.GetSignedInGamer(gamerTag);
            if (gamer != null && gamer.IsSignedInToLive)
            {
                this.AddUserToUsersCollection(gamerTag);
            }
        }

        private void OnUserAuthenticated(UserAuthenticatedMessage obj)
        {
            this.AddSignedInGamerToUserCollection(obj.GamerTag);
        }

        /// <summary>
        /// Already-known gamertags are ignored, so seeding and a later message for the same gamer
        /// add them only once.
        /// </summary>
        private void AddUserToUsersCollection(string gamerTag)
        {
            if (!Users.ContainsKey(gamerTag))
            {
                // The placeholder is inserted before Read is called, so a repeat call finds the
                // key and starts no second read.
                Users.Add(gamerTag, new UserModel { GamerTag = gamerTag });
                LocalStorageProvider.Read(this.GetFileName(gamerTag), (data) =>
                    {
                        // A missing or empty file keeps the placeholder, and the settings are still
                        // announced so a first-run gamer is routed too.
                        if (data != null)
                        {
                            // Only non-null data reaches this block, so a null read leaves the
                            // placeholder and raises no event.
                            try
                            {
                                UserModel model = Serialization.Deserialize<UserModel>(data);
                                if (model != null)
                                {
                                    // A null deserialization result keeps the placeholder, but the
                                    // event below is still raised.
                                    Users[gamerTag] = model;
                                }

                                // The event names the gamer whose file was just read.
                                if (SignedInGamersProvider.ApplicationOwnerUser != null)
                                {
                                    // The event is raised only when an application owner exists.
                                    // Gamer can be null if that gamer has left the provider. The
                                    // surrounding catch also swallows exceptions thrown by
                                    // handlers.
                                    InvokeUserSettingsAvailable(new UserSettingsAvailableEventArgs
                                        {
                                            Gamer = SignedInGamersProvider.GetSignedInGamer(gamerTag)
                                        });
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Removes only the in-memory entry; the stored file stays, so signing in again reads the
        /// settings back.
        /// </summary>
        private void OnXboxLiveUserSignedOut(XboxLiveUserSignedOutMessage obj)
        {
            if (Users.ContainsKey(obj.GamerTag))
            {
                Users.Remove(obj.GamerTag);
            }
        }

        #endregion

        #region IBookmarkDatalRepository Implementation

        public void AddBookmark(MediaContentModel contentModel)
        {
        }

        public void RemoveBookmark(MediaContentModel contentModel)
        {
        }

        public Boolean IsBookmarked(MediaContentModel contentModel)
        {
            return false;
        }

        /// <summary>
        /// Ignores users entirely: it requests the featured playlist (passing 100 to UriHelper),
        /// skips videos without Assets, and hands the caller an empty list when there are no
        /// videos.
        /// </summary>
        public void GetBookmarkedContentForAllUsers(Action<IEnumerable<MediaContentModel>> actionToInvokeWhenResultIsAvailable)
        {
            NetworkWebRequestMaker.GetAndDeserializeTo<Playlist>(
                UriHelper.GetPlaylistUri(Settings.FeaturedPlaylistId, 100),
                (content, result) =>
                    {
                        var tempList = new List<MediaContentModel>();
                        if (result.Videos != null && result.Videos.Data != null)
                        {
                            foreach (var video in result.Videos.Data.Where(v => v.Assets != null))
                            {
                                // NOTE: Not Robust; Just Checking If Episode
                                if (video.IsEpisode())
                                {
                                    var episodeModel = video.ConvertToEpisode();
                                    // SeriesName comes from the video's Extra data, not from the
                                    // conversion.
                                    episodeModel.SeriesName = video.Extra.VideoSeries;

                                    tempList.Add(episodeModel);
                                }
                                else
                                {
                                    tempList.Add(video.ConvertToProgram());
                                }
                            }
                        }

                        actionToInvokeWhenResultIsAvailable.Invoke(tempList);
                    });
        }

        #endregion

        #region IPlaybackProgressDataRepository Implementation

        /// <summary>
        /// Held only in memory and never persisted.
        /// </summary>
        public string ClosedCaptionLanguage { get; set;  }

        /// <summary>
        /// Overwrites any earlier position for the same Id; a null program is ignored.
        /// </summary>
        public void SetProgress(ProgramModel program, TimeSpan position)
        {
            if (program != null)
            {
                progressLookup[program.Id] = position;
            }
        }

        public void RemoveProgress(ProgramModel program)
        {
            if (program != null && progressLookup.ContainsKey(program.Id))
            {
                progressLookup.Remove(program.Id);
            }
        }

        /// <summary>
        /// A null or unknown program yields Zero, which callers cannot tell apart from a saved
        /// position at the start.
        /// </summary>
        public TimeSpan GetProgress(ProgramModel program)
        {
            if (program != null && progressLookup.ContainsKey(program.Id))
            {
                return progressLookup[program.Id];
            }
            else
            {
                return TimeSpan.Zero;
            }
        }

        public void SetCompleted(ProgramModel program)
        {
            if (program != null)
            {
                completedVideosList.Add(program.Id);
            }
        }

        public void RemoveCompleted(ProgramModel program)
        {
            if (program != null && completedVideosList.Contains(program.Id))
            {
                completedVideosList.Remove(program.Id);
            }
        }

        public bool GetCompleted(ProgramModel program)
        {
            return program != null && completedVideosList.Contains(program.Id);
        }

        #endregion

        #region IUserSettingsDataRepository Implementation

        /// <summary>
        /// Both accessors index Users by the application owner's gamertag, so they throw when there
        /// is no owner or the owner is missing from Users, for example after sign-out.
        /// </summary>
        public bool SendUsageData
        {
            get
            {
                return this.Users[SignedInGamersProvider.ApplicationOwnerUser.Gamertag].SendUsageData;
            }
            set
            {
                // Setting the value also records that the user was prompted and persists both
                // flags, which is the only way PromptedUserForUsageData becomes true.
                this.Users[SignedInGamersProvider.ApplicationOwnerUser.Gamertag].SendUsageData = value;
                this.Users[SignedInGamersProvider.ApplicationOwnerUser.Gamertag].PromptedUserForUsageData = true;
                this.PersistUserDataToLocalStorage(SignedInGamersProvider.ApplicationOwnerUser.Gamertag);
            }
        }

        public bool PromptedUserForUsageData
        {
            get { return this.Users[SignedInGamersProvider.ApplicationOwnerUser.Gamertag].PromptedUserForUsageData; }
        }

        private void InvokeUserSettingsAvailable(UserSettingsAvailableEventArgs e)
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null to invoke.
            EventHandler<UserSettingsAvailableEventArgs> handler = UserSettingsAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public bool GetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            // An unknown gamertag reads as false instead of throwing.
            return this.Users.ContainsKey(gamerTag) && this.Users[gamerTag].NotifiedPresenceSharing;
        }

        public void SetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            // An unknown gamer is ignored and nothing is written.
            if (!this.Users.ContainsKey(gamerTag))
            {
                return;
            }

            var model = this.Users[gamerTag];
            model.NotifiedPresenceSharing = true;
            this.PersistUserDataToLocalStorage(gamerTag);
        }

        private void PersistUserDataToLocalStorage(string gamerTag)
        {
            var data = String.Empty;
            // Serialization and write failures are swallowed, so the in-memory change survives
            // even when the file is not updated.
            try
            {
                data = Serialization.Serialize(this.Users[gamerTag]);
                this.LocalStorageProvider.Write(this.GetFileName(gamerTag), data);
            }
            catch (Exception)
            {
            }
        }

        private string GetFileName(string gamerTag)
        {
            // For example, "Player1" maps to "Player1.dat"; the same name is used for both reading
            // and writing.
            return String.Format("{0}.dat", gamerTag);
        }

        #endregion

        #region ISearchHistoryDataRepository Implementation
        public void AddSearchHistory(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return;
            }

            // The loop adds a query at most once, because after the first pass Contains is true;
            // with no users, nothing is recorded. A query already present is not moved to the
            // front.
            foreach (KeyValuePair<string, UserModel> user in users)
            {
                if (!searchHistoryList.Contains(query))
                {
                    searchHistoryList.Insert(0, query);

                    // With seven stored, a new query makes eight, and RemoveRange(7, 1) drops the
                    // oldest.
                    if (searchHistoryList.Count > 7)
                    {
                        searchHistoryList.RemoveRange(7, searchHistoryList.Count - 7);
                    }
                }
            }
        }

        public void GetSearchHistory(Action<List<string>> searchHistory)
        {
            // With no users, the callback is never invoked. Otherwise it receives the live list,
            // not a copy.
            if (users.Count > 0)
            {
                searchHistory.Invoke(searchHistoryList);
            }
        }

        #endregion
    }
}
