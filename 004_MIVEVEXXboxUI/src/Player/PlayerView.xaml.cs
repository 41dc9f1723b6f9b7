/*
 * Code-behind for the video player page, which drives the media player through its events.
 * MediaOpened, MediaEnded and TimelineChanged track whether playback finished and the last
 * position played. A buffering watchdog and MediaFailed send an error screen with retry or exit
 * options. Loaded registers messenger handlers, ad handlers and voice commands and pauses
 * background music. OnNavigating undoes all of that, logs end and completion analytics, saves
 * resume progress for unfinished videos, and stops and disposes the player. The ad and progress
 * steps check the player's RetryState, so only playback in its initial retry state marks
 * completion or resets tracking.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Exceptions;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Common.Strings;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Analytics;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.Services.SignedInGamers;
using Microsoft.SilverlightMediaFramework.Plugins.ClosedCaptions;
using Microsoft.Xbox;
using Microsoft.Xbox.Media;
using Microsoft.Xbox.UI;
using System.Windows.Threading;
using System.Windows.Navigation;

namespace MIVEVEX.Xbox.UI.Player
{
    public partial class PlayerView : CoreView
    {

        #region Private Members
        /// <summary>
        /// Typed view of the base ViewModel; it is null if the view model is not a PlayerViewModel.
        /// </summary>
        private PlayerViewModel PlayerViewModel { get { return ViewModel as PlayerViewModel; } }
        /// <summary>
        /// Set on MediaEnded in the initial retry state and cleared on MediaOpened; it decides
        /// whether "Complete" is logged and whether resume progress is saved on navigation.
        /// </summary>
        private bool videoCompleted;
        private bool videoStarted;
        /// <summary>
        /// Last non-zero position reached while playing and not scrubbing; it is saved as resume
        /// progress and sent as the "End" analytics value.
        /// </summary>
        private TimeSpan lastPosition;
        /// <summary>
        /// Kept only so OnNavigating can stop the latest buffering watchdog before the player is
        /// disposed.
        /// </summary>
        private DispatcherTimer playerStateChangeDispatchTimer;
        /// <summary>
        /// Time of the most recent play-state change, read by the buffering watchdog to measure how
        /// long buffering has lasted.
        /// </summary>
        private DateTime lastPlayerStateChange = DateTime.Now;
        #endregion

        /// <summary>
        /// Player events are attached once here, while messenger and ad handlers are attached in
        /// Loaded and removed again on navigation.
        /// </summary>
        public PlayerView()
        {
            InitializeComponent();

            Loaded += PlayerView_Loaded;
            Unloaded += PlayerViewUnloaded;
            Player.MediaOpened += Player_MediaOpened;
            Player.MediaEnded += Player_MediaEnded;
            Player.MediaFailed += Player_MediaFailed;
            Player.PlayStateChanged += Player_PlayStateChanged;
            Player.Back += Player_Back;
            Player.TimelineChanged += Player_TimelineChanged;
            // Advertising metadata is added only when ads are enabled; smooth streaming and
            // scheduled VPAID clips are switched on only for AdType.Smooth, and the ad bitrate is
            // capped at 1500 kbps.
            if (Settings.AdType != AdType.Off)
            {
                Player.GlobalConfigMetadata.Add("Microsoft.Advertising.ApplicationID", "YOUR_AD_APPLICATION_ID");
                Player.GlobalConfigMetadata.Add("Microsoft.Advertising.IsSmoothEnabled", Settings.AdType == AdType.Smooth ? "True" : "False");
                Player.GlobalConfigMetadata.Add("Microsoft.Advertising.Vpaid.IsScheduleClipEnabled", Settings.AdType == AdType.Smooth ? "True" : "False");
                Player.GlobalConfigMetadata.Add("Microsoft.Advertising.MaxBitrateKbps", "1500");
            }
            //Disables the state management of this page.
            NavigationCacheMode = NavigationCacheMode.Disabled;
        }

        /// <summary>
        /// Any media failure goes straight to the same server-error prompt that the buffering
        /// timeout uses.
        /// </summary>
        void Player_MediaFailed(object sender, Microsoft.SilverlightMediaFramework.Core.CustomEventArgs<Exception> e)
        {
            OnIssueWithMediaPlayback();
        }

        /// <summary>
        /// Every state change stamps lastPlayerStateChange, and entering Buffering also starts a
        /// timer for the configured timeout. When a timer fires, it raises the error only if the
        /// player is still buffering and no state change happened within the timeout. Example with
        /// a 10-second timeout: buffering at 0s, playing at 3s, buffering again at 5s. The first
        /// timer fires at 10s and sees only 5s since the last change, so nothing happens. The
        /// second fires at 15s; if the player is still buffering, 10 &gt;= 10 and the error is
        /// raised.
        /// </summary>
        void Player_PlayStateChanged(object sender, Microsoft.SilverlightMediaFramework.Core.CustomEventArgs<Microsoft.SilverlightMediaFramework.Plugins.Primitives.MediaPluginState> e)
        {
            if (e.Value == Microsoft.SilverlightMediaFramework.Plugins.Primitives.MediaPluginState.Buffering)
            {
                lastPlayerStateChange = DateTime.Now;
                playerStateChangeDispatchTimer = DispatcherTimerHelper.On(TimeSpan.FromSeconds(Settings.PlayerSecondsForBufferingTimeout), () =>
                   {
                       TimeSpan timeSinceLastChange = DateTime.Now - lastPlayerStateChange;
                       if (Player.PlayState == Microsoft.SilverlightMediaFramework.Plugins.Primitives.MediaPluginState.Buffering
                           && timeSinceLastChange.TotalSeconds >= Settings.PlayerSecondsForBufferingTimeout)
                       {
                           OnIssueWithMediaPlayback();
                       }
                   });
            }
            else
            {
                lastPlayerStateChange = DateTime.Now;
            }
        }

        /// <summary>
        /// Sends a navigation message to the error screen with localized server-error text,
        /// offering retry or exit of the application.
        /// </summary>
        void OnIssueWithMediaPlayback()
        {
            Messenger.Default.Send(new NavigateToErrorMessage(new ErrorData
            {
                Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
                Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage"),
                ErrorOptionsProvided = ErrorOptions.RetryOrExitApplication
            }));
        }

        /// <summary>
        /// Drops the messenger registrations made in Loaded; OnNavigating may already have removed
        /// them.
        /// </summary>
        protected void PlayerViewUnloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister<NavigatingMessage>(this, OnNavigating);
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, OnUserSignedOut);
        }

        /// <summary>
        /// Pauses background music for playback; OnNavigating resumes it. The startup analytics
        /// event is logged with the category "Video Player:Xbox v1".
        /// </summary>
        private void PlayerView_Loaded(object sender, RoutedEventArgs e)
        {
            RegisterVuiCommands();
            MusicPlayer.Pause();

            Messenger.Default.Register<NavigatingMessage>(this, OnNavigating);
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, OnUserSignedOut);
            Player.MediaTransport.IsPlayCountUsageEnabled = Settings.IsPlayCountUsageEnabled;
            Player.AdSucceeded += this.OnAdSucceeded;
            Player.AdFailed += this.OnAdFailed;

            LogAnalyticsEvent("Player:Xbox v1");
        }

        /// <summary>
        /// The advertisement label is hidden whether the ad succeeds or fails.
        /// </summary>
        private void OnAdFailed(object sender, Microsoft.SilverlightMediaFramework.Core.CustomEventArgs<Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising.IAdSource> e)
        {
            txtAdvertisment.Visibility = Visibility.Collapsed;
        }

        private void OnAdSucceeded(object sender, Microsoft.SilverlightMediaFramework.Core.CustomEventArgs<Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising.IAdSource> e)
        {
            txtAdvertisment.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs on any navigation away from the player. It removes all messenger registrations for
        /// this view and detaches the ad handlers before logging analytics and saving progress. The
        /// watchdog timer is stopped before the player is stopped and disposed, and background
        /// music resumes last.
        /// </summary>
        private void OnNavigating(NavigatingMessage message)
        {
            Messenger.Default.Unregister<NavigatingMessage>(this);
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this);

            txtAdvertisment.Visibility = Visibility.Collapsed;
            Player.AdSucceeded -= this.OnAdSucceeded;
            Player.AdFailed -= this.OnAdFailed;

            // Live streams log no "End" or "Complete" events; for a finished video, the duration
            // is preferred as the completion value, with the last position as the fallback when no
            // duration is known.
            if (!(this.PlayerViewModel.Data as ProgramModel).IsLive)
            {
                LogAnalyticsEvent("End", (int)lastPosition.TotalSeconds);
                if (videoCompleted)
                {
                    if (Player.CurrentPlaylistItem.Duration != null)
                    {
                        LogAnalyticsEvent("Complete", (int)Player.CurrentPlaylistItem.Duration.Value.TotalSeconds);
                    }
                    else
                    {
                        LogAnalyticsEvent("Complete", (int)lastPosition.TotalSeconds);
                    }
                }
            }

            // Progress is saved only for unfinished playback in the initial retry state, and any
            // completed mark is removed, so the video can be resumed from lastPosition later.
            if (Player.RetryState == Microsoft.SilverlightMediaFramework.Core.SMFPlayer.RetryStateEnum.Initial && !videoCompleted)
            {
                PlayerViewModel.SetProgress(lastPosition);
                PlayerViewModel.RemoveCompleted();
            }
            UnregisterVuiCommands();
            // Stopping the watchdog here keeps a pending buffering check from raising an error
            // after the page has left.
            if (playerStateChangeDispatchTimer != null)
            {
                playerStateChangeDispatchTimer.Stop();
                playerStateChangeDispatchTimer = null;
            }
            Player.Stop();
            Player.Dispose();
            MusicPlayer.Resume();
        }

        /// <summary>
        /// Navigates back only when signed-in gamers still have Xbox Live access but no premium
        /// video access; without Live access, or without a provider, nothing happens.
        /// </summary>
        private void OnUserSignedOut(XboxLiveUserSignedOutMessage message)
        {
            ISignedInGamersProvider signedInGamersProvider = IoC.Get<ISignedInGamersProvider>();
            if (signedInGamersProvider != null && signedInGamersProvider.SignedInGamersHaveXboxLiveAccess())
            {
                if (!signedInGamersProvider.SignedInGamersHavePremiumVideoAccess())
                {
                    Messenger.Default.Send(new NavigateBackMessage());
                }
            }
        }

        #region Private Methods
        /// <summary>
        /// Logs a series event for episodes with a series name, then a "Start" event (with the
        /// duration when known) or "Live Start" for live programs.
        /// </summary>
        private void Player_MediaOpened(object sender, System.EventArgs e)
        {
            if (this.PlayerViewModel.Data is EpisodeModel && !string.IsNullOrEmpty((this.PlayerViewModel.Data as EpisodeModel).SeriesName))
            {
                LogAnalyticsEvent(string.Format("Series:{0}", (this.PlayerViewModel.Data as EpisodeModel).SeriesName));
            }
            // Completion and position tracking reset only in the initial retry state, so other
            // retry states keep the position recorded before the retry.
            if (Player.RetryState == Microsoft.SilverlightMediaFramework.Core.SMFPlayer.RetryStateEnum.Initial)
            {
                videoCompleted = false;
                lastPosition = TimeSpan.Zero;
            }
            if (!(this.PlayerViewModel.Data as ProgramModel).IsLive)
            {
                if (Player.CurrentPlaylistItem.Duration != null)
                {
                    LogAnalyticsEvent("Start", (int)Player.CurrentPlaylistItem.Duration.Value.TotalSeconds);
                }
                else
                {
                    LogAnalyticsEvent("Start");
                }
            }
            else
            {
                LogAnalyticsEvent("Live Start");
            }

            // If the opened media is an ad, the localized warning label is shown until an ad
            // succeeds or fails, or until navigation.
            if (Player.IsAdvertising)
            {
                this.txtAdvertisment.Text = Localization.GetByLocalizationKey("AdWarningLabel");
                this.txtAdvertisment.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// In the initial retry state, the end of media marks the video completed and replaces
        /// saved progress with a completed mark.
        /// </summary>
        private void Player_MediaEnded(object sender, EventArgs e)
        {
            if (Player.RetryState == Microsoft.SilverlightMediaFramework.Core.SMFPlayer.RetryStateEnum.Initial)
            {
                this.videoCompleted = true;
                this.PlayerViewModel.RemoveProgress();
                this.PlayerViewModel.SetCompleted();
                // If an ad (a post-roll) is playing when the video ends, navigation back waits for
                // Player_PostRollFinished; otherwise it happens at once.
                if (Player.IsAdvertising)
                {
                    Player.AdSucceeded += this.Player_PostRollFinished;
                    Player.AdFailed += this.Player_PostRollFinished;
                }
                else
                {
                    Messenger.Default.Send(new NavigateBackMessage());
                }
            }
        }

        /// <summary>
        /// Ad results that arrive while the player is still advertising are ignored. Once
        /// advertising stops, the handler detaches itself from both ad events, so back navigation
        /// is sent only once.
        /// </summary>
        void Player_PostRollFinished(object sender, Microsoft.SilverlightMediaFramework.Core.CustomEventArgs<Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising.IAdSource> e)
        {
            if (Player.IsAdvertising == false)
            {
                Player.AdSucceeded -= Player_PostRollFinished;
                Player.AdFailed -= Player_PostRollFinished;
                Messenger.Default.Send(new NavigateBackMessage());
            }
        }

        private void Player_TimelineChanged(object sender, System.EventArgs e)
        {
            //We want to track that last position that the user had in the players timeline so we can try to resume when user navigates back to video
            if (!this.Player.IsScrubbing && this.Player.PlayState == Microsoft.SilverlightMediaFramework.Plugins.Primitives.MediaPluginState.Playing && this.Player.PlaybackPosition != TimeSpan.Zero)
            {
                // Skipping scrubbing and zero positions keeps a seek in progress or a reset to
                // zero from overwriting the last point actually played.
                lastPosition = this.Player.PlaybackPosition;
            }
        }
        #endregion

        #region Voice
        void RegisterVuiCommands()
        {
            Player.AddDefaultVuiBarCommands();
        }

        void UnregisterVuiCommands()
        {
            Player.RemoveDefaultVuiBarCommands();
        }
        #endregion
        /// <summary>
        /// The player's own back action is turned into the app-wide back navigation message.
        /// </summary>
        private void Player_Back(object sender, System.EventArgs e)
        {
            Messenger.Default.Send(new Services.Messages.NavigateBackMessage());
        }

        #region Analytics Data

        private void LogAnalyticsEvent(string category)
        {
            LogAnalyticsEvent(category, null);
        }

        /// <summary>
        /// Builds an event named and categorised "Video " plus the category, so "Start" becomes
        /// "Video Start", with the program's Id as action value and its Name as object name; a
        /// numeric value is attached only when one is given.
        /// </summary>
        private void LogAnalyticsEvent(string category, int? value)
        {
            Microsoft.WebAnalytics.AnalyticsEvent analyticsEvent = new Microsoft.WebAnalytics.AnalyticsEvent
            {
                HitType = Microsoft.WebAnalytics.Data.HitType.Event,
                ActionValue = (PlayerViewModel.Data as ProgramModel).Id,
                Category = string.Format("Video {0}", category),
                ObjectName = (PlayerViewModel.Data as ProgramModel).Name,
                Name = string.Format("Video {0}", category)
            };
            if (value.HasValue)
            {
                analyticsEvent.Value = value;
            }
            Microsoft.WebAnalytics.WebAnalyticsService.Current.LogEvent(analyticsEvent);
        }
        #endregion
    }
}
