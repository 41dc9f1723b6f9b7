/*
 * Backs the program details page. When data arrives it logs a page view, sets the share and
 * watch-state visual states, computes how much of the program has been watched as a fraction from
 * 0 to 1, and broadcasts browsing presence. The fraction comes from the playback progress
 * repository, and a completed program overrides any saved position. Commands start playback
 * through the playback invoker and post to Facebook through the social network invoker, which also
 * decides whether sharing is enabled.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Presence;
using MIVEVEX.Xbox.Services.SignedInGamers;
using MIVEVEX.Xbox.Services.SocialNetwork;
using MIVEVEX.Xbox.UI.Player;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Data;
using Ninject;


namespace MIVEVEX.Xbox.UI.ProgramOverview
{
    public class ProgramOverviewViewModel : CoreViewModel
    {
        /// <summary>
        /// Visual state names picked from watch progress: never started, partly watched, or
        /// completed.
        /// </summary>
        private const string NotWatchedState = "NotWatchedState";
        private const string InProgressState = "InProgressState";
        private const string EndedState = "EndedState";
        public const string DisableShareVisualStateName = "ShareDisabled";
        public const string EnableShareVisualStateName = "ShareEnabled";

        #region Services

        [Inject]
        public IPlaybackProgressDataRepository PlaybackProgressDataRepository { get; set; }
        [Inject]
        public IPresenceService PresenceService { get; set; }

        [Inject]
        public ISocialNetworkPostInvoker SocialNetworkPostInvoker { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public IProgramPlaybackInvoker ProgramPlaybackInvoker { get; set; }

        #endregion

        private ProgramModel program;
        private double playbackProgress;

        private bool IsBookmarked { get; set; }

        public ProgramModel Program
        {
            get { return program; }
            set
            {
                program = value;
                RaisePropertyChanged("Program");
            }
        }

        /// <summary>
        /// Fraction of the program already watched, from 0 to 1.
        /// </summary>
        public double PlaybackProgress
        {
            get { return playbackProgress; }
            set
            {
                playbackProgress = value;
                RaisePropertyChanged("PlaybackProgress");
            }
        }

        public bool IsCompleted { get; set; }

        public override void OnDataSet()
        {
            Program = (ProgramModel)Data;

            var analyticsEvent = new AnalyticsEvent()
            {
                HitType = HitType.Pageview,
                ActionValue = Program.Id,
                Category = string.Format("Video View"),
                ObjectName = Program.Name,
                Name = string.Format("Video View")
            };


            // The analytics event is built now but logged later through BeginInvoke.
            BeginInvoke(() =>
            {
                WebAnalyticsService.Current.LogEvent(analyticsEvent);
            });

            // The share state is assigned first and the progress state second, so
            // CurrentVisualStateName ends up holding the name of the progress state.
            UpdateSocialShareVisualState();

            UpdateProgress();
            UpdateProgressVisualState();

            PresenceService.BroadcastBrowsingPresence();
        }

        /// <summary>
        /// A completed program gives 1, whatever position is saved. Otherwise a zero position gives
        /// 0, and a non-zero duration gives position divided by duration, clamped to the range 0 to
        /// 1. For example, 300 s into a 1200 s program gives 0.25, and 1500 s clamps to 1. When the
        /// duration is zero and the position is not, PlaybackProgress keeps its previous value.
        /// </summary>
        private void UpdateProgress()
        {
            IsCompleted = PlaybackProgressDataRepository.GetCompleted(Program);

            if (IsCompleted)
            {
                PlaybackProgress = 1;
                return;
            }

            var position = PlaybackProgressDataRepository.GetProgress(Program).TotalSeconds;

            if (position == 0.0)
            {
                PlaybackProgress = 0;
                return;
            }

            if (Program.Duration.TotalSeconds != 0)
            {
                var progress = Math.Min(position / Program.Duration.TotalSeconds, 1.0);
                PlaybackProgress = Math.Max(progress, 0.0);
            }
        }

        /// <summary>
        /// Ended takes priority over the fraction. A fraction of exactly 0 means not watched, and
        /// any other value means in progress.
        /// </summary>
        public void UpdateProgressVisualState()
        {
            if (IsCompleted)
            {
                CurrentVisualStateName = EndedState;
                return;
            }

            CurrentVisualStateName = PlaybackProgress == 0.0 ? NotWatchedState : InProgressState;
        }

        /// <summary>
        /// Each read returns a new command, and that command does nothing when no program is set.
        /// </summary>
        public ICommand PlayVideoCommand
        {
            get { return new RelayCommand(() =>
                                              {
                                                  if (Program == null)
                                                      return;

                                                  ProgramPlaybackInvoker.PlayProgram(Program);
                                              }); }
        }

        /// <summary>
        /// Sharing can run only when social network access is allowed and the program has both a
        /// thumbnail and a title. The command's event args are passed on to the post.
        /// </summary>
        public ICommand ShareCommand
        {
            get
            {
                return new RelayCommand<EventArgs>(
                    e => SocialNetworkPostInvoker.PostToFacebook(Program, e),
                    e => SocialNetworkPostInvoker.AllowSocialNetworkAccess()
                         && Program != null
                         && Program.Thumbnail != null
                         && Program.Title != null);
            }
        }

        public string FormattedDuration
        {
            get
            {
                return Program == null ? string.Empty : Program.Duration.ToFormattedString();
            }
        }

        public string FormattedReleaseDate
        {
            get
            {
                if (Program == null)
                    return string.Empty;

                return Program.ReleaseDate.ToFormattedReleaseDate();
            }
        }

        /// <summary>
        /// Joins the release date and the duration with a vertical bar, or returns an empty string
        /// when there is no program.
        /// </summary>
        public string ExtendedInfo
        {
            get
            {
                return Program == null
                           ? string.Empty
                           : string.Format("{0} | {1}", FormattedReleaseDate, FormattedDuration);
            }
        }

        private void UpdateSocialShareVisualState()
        {
            CurrentVisualStateName = SocialNetworkPostInvoker.AllowSocialNetworkAccess()
                                         ? EnableShareVisualStateName
                                         : DisableShareVisualStateName;
        }
    }
}
