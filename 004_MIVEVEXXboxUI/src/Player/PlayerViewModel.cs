/*
 * Prepares a program for playback in three steps: OnDataSet runs a parental control check, Play
 * checks premium video access and may show an upsell, and Bind builds the playlist item that the
 * player consumes. Data holds the ProgramModel throughout, and Play and Bind copy it into Program.
 * The progress and completion members all pass Program to the playback progress repository, so
 * they depend on that copy having been made. Presence is broadcast after binding, queued behind
 * the dispatcher work already pending.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Authentication;
using MIVEVEX.Xbox.Common.Constants;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Models.Data;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Presence;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.SocialNetwork;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.SignedInGamers;
using Microsoft.SilverlightMediaFramework.Core.Media;
using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
using Microsoft.SilverlightMediaFramework.Utilities;
using Microsoft.SilverlightMediaFramework.Utilities.Extensions;
using Microsoft.SilverlightMediaFramework.Utilities.Metadata;
using Ninject;
using MetadataItem = Microsoft.SilverlightMediaFramework.Utilities.Metadata.MetadataItem;

namespace MIVEVEX.Xbox.UI.Player
{
    public class PlayerViewModel : CoreViewModel
    {
        #region Services

        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        [Inject]
        public IPlaybackProgressDataRepository PlaybackProgressDataRepository { get; set; }

        [Inject]
        public IUserSettingsDataRepository UserSettingsDataRepository { get; set; }

        [Inject]
        public IPresenceService PresenceService { get; set; }

        [Inject]
        public ISocialNetworkPostInvoker SocialNetworkPostInvoker { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        #endregion

        private ObservableCollection<PlaylistItem> playlistItems = new ObservableCollection<PlaylistItem>();

        public ObservableCollection<PlaylistItem> PlaylistItems
        {
            get { return playlistItems; }
            set
            {
                playlistItems = value;
                RaisePropertyChanged("PlaylistItems");
            }
        }

        public ProgramModel Program { get; set; }

        /// <summary>
        /// Advertising metadata for progressive-download items, or null when ads are turned off in
        /// settings. StartPosition uses TimeSpan's default text form, so 90 seconds of saved
        /// progress becomes "00:01:30".
        /// </summary>
        private MetadataCollection AdvertisingData
        {
            get
            {
                if (Common.Settings.AdType == AdType.Off) return null;

                var data = new MetadataCollection();
                data.Add(new MetadataItem { Key = "Microsoft.Advertising.MediaId", Value = AdSettings.MediaId });
                data.Add(new MetadataItem { Key = "Microsoft.Advertising.PlayerName", Value = AdSettings.PlayerName });
                data.Add(new MetadataItem { Key = "Microsoft.Advertising.SubPlayerName", Value = AdSettings.SubPlayerName });
                data.Add(new MetadataItem { Key = "Microsoft.Advertising.PublisherName", Value = AdSettings.PublisherName });
                data.Add(new MetadataItem { Key = "Microsoft.Advertising.StartPosition", Value = Progress.ToString() });

                return data;
            }
        }

        public override void OnDataSet()
        {
            // Without data there is nothing to check or play.
            if (Data == null)
                return;

            var program = (ProgramModel)Data;

            var access = ParentalControlService.CheckContentAccessibility(program);

            // Content that matches any rating filter needs the asynchronous playback check;
            // unfiltered content plays at once.
            if (access != ContentRatingFilterType.None)
            {
                ParentalControlService.CheckPlaybackContentAccessibility(program, canPlayContent =>
                {
                    // The result of the check is handled at the end of the dispatcher queue. When
                    // playback is refused, the page navigates back from a one-second timer and
                    // does not call NavigateBack directly.
                    BeginInvokeAtEndOfQueue(() =>
                    {
                        if (canPlayContent)
                            Play();
                        else
                            DispatcherTimerHelper.On(new TimeSpan(0, 0, 0, 1), new Action(NavigateBack), null);           //Workaround because navigation was not working if called here directly
                    });
                });
            }
            else
                Play();
        }

        private void NavigateBack()
        {
            MessengerInstance.Send(new NavigateBackMessage());
        }

        private void Play()
        {
            Program = (ProgramModel)Data;

            // Gamers who have Xbox Live access but no premium video access see the upsell first.
            // Every other combination of these two checks binds the playlist at once.
            if (SignedInGamersProvider.SignedInGamersHaveXboxLiveAccess() && !SignedInGamersProvider.SignedInGamersHavePremiumVideoAccess())
            {
                BeginInvoke(
                    () => 
                    {
                        SignedInGamersProvider.ShowUpsell();

                        // CheckGoldAccess runs only once the guide is not visible, so access is
                        // checked again after the upsell step.
                        NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action(CheckGoldAccess));
                    });
            }
            else
            {
                Bind();
            }
        }

        /// <summary>
        /// The playlist is bound in both branches. When the gamers still lack premium video access,
        /// this method also sends a navigate-back message right after binding.
        /// </summary>
        private void CheckGoldAccess()
        {
            if (SignedInGamersProvider.SignedInGamersHaveXboxLiveAccess() && !SignedInGamersProvider.SignedInGamersHavePremiumVideoAccess())
            {
                Bind();
                MessengerInstance.Send(new NavigateBackMessage());
            }
            else
            {
                Bind();
            }
        }

        /// <summary>
        /// Builds one playlist item from Program and appends it to the existing collection. It then
        /// assigns that same collection back, so that a PlaylistItems change notification is
        /// raised.
        /// </summary>
        private void Bind()
        {
            Program = (ProgramModel)Data;
                                                        //Moved to code because video binding was not updating  
            var playlist = PlaylistItems;
            var playlistItem = new PlaylistItem
                          {
                              MediaSource = Program.Video,
                              MediaAssetId = Program.MediaAssetId
                          };
            // A URL ending in m3u8, compared without regard to case, is treated as an HLS stream:
            // adaptive delivery, no start position and no advertising metadata. Any other URL uses
            // progressive download, resumes from saved progress unless that progress is zero, and
            // carries the advertising data, which may be null.
            if (Program.Video.AbsoluteUri.EndsWith("m3u8", StringComparison.OrdinalIgnoreCase))
            {
                playlistItem.DeliveryMethod = DeliveryMethods.AdaptiveStreaming;
                playlistItem.MediaType = "application/x-mpegURL";
                playlistItem.StartPosition = null;
            }
            else
            {
                playlistItem.DeliveryMethod = DeliveryMethods.ProgressiveDownload;
                playlistItem.StartPosition = Progress != TimeSpan.Zero ? Progress : (TimeSpan?)null;
                playlistItem.CustomMetadata = AdvertisingData;
            }
    
            playlist.Add(playlistItem);

            PlaylistItems = playlist;

            // Presence is queued at the end of the dispatcher queue, so it is broadcast after the
            // playlist change has been processed.
            BeginInvokeAtEndOfQueue(
                () =>
                    {
                        PresenceService.BroadcastVideoPresence(Program);
                    });
        }


        /// <summary>
        /// Every progress and completion member below refers to the program that Play or Bind last
        /// copied from Data.
        /// </summary>
        public void SetProgress(TimeSpan position)
        {
            PlaybackProgressDataRepository.SetProgress(Program, position);
        }

        public void RemoveProgress()
        {
            PlaybackProgressDataRepository.RemoveProgress(Program);
        }

        public TimeSpan Progress
        {
            get { return PlaybackProgressDataRepository.GetProgress(Program); }
        }

        public void SetCompleted()
        {
            PlaybackProgressDataRepository.SetCompleted(Program);
        }

        public void RemoveCompleted()
        {
            PlaybackProgressDataRepository.RemoveCompleted(Program);
        }

        public bool IsCompleted
        {
            get { return PlaybackProgressDataRepository.GetCompleted(Program); }
        }

        public string ClosedCaptionManifestLanguage
        {
            get
            {
                // A null language setting is reported as an empty string.
                return UserSettingsDataRepository.ClosedCaptionLanguage ?? string.Empty;
            }
        }

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.Default; }
        }
    }
}
