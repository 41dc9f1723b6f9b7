/*
 * Shows one series: for a SeriesModel passed as Data it builds a season and episode summary and
 * asks for the most recent episode that parental controls don't filter. It then reads that
 * episode's playback progress and sets the matching visual state. OnDataSet starts the chain, and
 * the episode comes back through GetMostRecentEpisodeCompleted, which also logs an analytics
 * event. The Episode setter defers storing the episode, the progress refresh and the state update
 * through BeginInvoke. Progress and share states both write CurrentVisualStateName, so the later
 * write replaces the earlier one.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Common.ViewModel;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.Services.Presence;
using MIVEVEX.Xbox.Services.SocialNetwork;
using Ninject;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Data;

namespace MIVEVEX.Xbox.UI.SeriesOverview
{
    public class SeriesOverviewViewModel : CoreViewModel
    {
        private const string NotWatchedState = "NotWatchedState";
        private const string InProgressState = "InProgressState";
        private const string EndedState = "EndedState";
        public const string DisableShareVisualStateName = "ShareDisabled";
        public const string EnableShareVisualStateName = "ShareEnabled";

        private SeriesModel series = null;
        private EpisodeModel episode = null;

        private double playbackProgress = 0;

        private string seriesSeasonSummary;

        private string episodeSummary;

        [Inject]
        public IEpisodeDataProvider EpisodeDataProvider { get; set; }

        [Inject]
        public IPlaybackProgressDataRepository PlaybackProgressDataRepository { get; set; }

        [Inject]
        public ISocialNetworkPostInvoker SocialNetworkPostInvoker { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        [Inject]
        public IPresenceService PresenceService { get; set; }

        public SeriesModel Series
        {
            get { return series; }
            set
            {
                series = value;

                RaisePropertyChanged("Series");
            }
        }

        /// <summary>
        /// The setter stores nothing itself; the value lands only when the BeginInvoke action runs,
        /// so reading Episode right after setting it can still return the previous episode.
        /// </summary>
        public EpisodeModel Episode
        {
            get { return episode; }
            set
            {
                BeginInvoke(new Action(() =>
                {
                    episode = value;

                    RaisePropertyChanged("Episode");

                    UpdateProgress();
                    UpdateProgressVisualState();

                }));
                
            }
        }

        public double PlaybackProgress
        {
            get
            {
                return playbackProgress;
            }
            set
            {

                playbackProgress = value;
                RaisePropertyChanged("PlaybackProgress");
            }
        }

        public bool IsCompleted { get; set; }


        public override void OnDataSet()
        {
            var seriesModel = Data as SeriesModel;


            // Refreshes progress for an episode loaded earlier; this comes before the Data check,
            // so it happens even when Data isn't a SeriesModel.
            if (Episode != null)
            {
                UpdateProgress();
                UpdateProgressVisualState();
            }


            if (seriesModel == null)
            {
                return;
            }

            Series = seriesModel;


            BindSeriesInfo();
            BindEpisodeInfo();
            // The share state is set now, while the progress state for the new episode arrives
            // later through BeginInvoke and replaces it.
            UpdateSocialShareVisualState();

            PresenceService.BroadcastBrowsingPresence();
        }

        private void BindSeriesInfo()
        {
            string seasonSummaryText = Localization.Format("SeasonsEpisodesOnDemandFormat", Localization.Format(Series.SeasonCount), Localization.Format(Series.EpisodeCount));

            BeginInvoke(new Action(() =>
            {
                SeriesSeasonSummary = seasonSummaryText;
            }));
        }

        private void BindEpisodeInfo()
        {

            // The lambda returns false for an episode whose accessibility check gives Filtered,
            // and true for any other result.
            EpisodeDataProvider.GetMostRecentEpisode(Series, GetMostRecentEpisodeCompleted,
                (EpisodeModel model) =>
                {
                    return (ParentalControlService.CheckContentAccessibility(model) != ContentRatingFilterType.Filtered);
                });
        }

        private void GetMostRecentEpisodeCompleted(EpisodeModel episodeModel)
        {
            Episode = episodeModel;

            // The event is built from the episode right away; only the logging call goes through
            // BeginInvoke.
            var analyticsEvent = new AnalyticsEvent
            {
                HitType = HitType.Event,
                ActionValue = episodeModel.Id,
                Category = string.Format("Video View"),
                ObjectName = episodeModel.Name,
                Name = string.Format("Video View"),
            };

            BeginInvoke(new Action(() =>
            {
                WebAnalyticsService.Current.LogEvent(analyticsEvent);
            }));
        }

        public string SeriesSeasonSummary
        {
            get { return seriesSeasonSummary; }
            set
            {
                seriesSeasonSummary = value;
                RaisePropertyChanged("SeriesSeasonSummary");
            }
        }

        public string EpisodeSummary
        {
            get { return episodeSummary; }
            set
            {
                episodeSummary = value;
                RaisePropertyChanged("EpisodeSummary");
            }
        }

        /// <summary>
        /// Yields a fraction from 0 to 1: a completed episode gives 1 and no stored progress gives
        /// 0. Otherwise the value is progress over duration, clamped to that range; for example,
        /// 300 s of a 1200 s episode gives 0.25 and 1500 s gives 1. A zero duration leaves the
        /// previous value unchanged.
        /// </summary>
        private void UpdateProgress()
        {
            // Stored so that UpdateProgressVisualState, called after this, can pick EndedState.
            IsCompleted = PlaybackProgressDataRepository.GetCompleted(Episode);

            if (IsCompleted)
            {
                PlaybackProgress = 1;
                return;
            }

            var timeSpan = PlaybackProgressDataRepository.GetProgress(Episode);
            double progressInSeconds = timeSpan.TotalSeconds;

            if (progressInSeconds == 0)
            {
                PlaybackProgress = 0;
                return;
            }

            if (Episode.Duration.TotalSeconds != 0)
            {
                double normalizedProgress = Math.Min(progressInSeconds / Episode.Duration.TotalSeconds, 1);
                PlaybackProgress = Math.Max(normalizedProgress, 0);
            }
        }

        public void UpdateProgressVisualState()
        {
            if (IsCompleted)
            {
                CurrentVisualStateName = EndedState;
                return;
            }

            // Any nonzero fraction, however small, counts as in progress.
            CurrentVisualStateName = PlaybackProgress == 0 ? NotWatchedState : InProgressState;
        }

        #region commands
        public ICommand PlayVideoCommand
        {
            get
            {
                // A new command is built on each read. With no episode loaded it does nothing;
                // otherwise it navigates to the player page with the episode as data.
                return new RelayCommand(() =>
                {
                    if (Episode == null)
                    {
                        return;
                    }

                    MessengerInstance.Send(new NavigateToMessage(Pages.PlayerPage, Episode));
                });
            }
        }

        public ICommand ShareCommand
        {
            get
            {
                return new RelayCommand<EventArgs>((e) =>
                {
                    SocialNetworkPostInvoker.PostToFacebook(Series, e);
                },
                (e) =>
                {
                    // Sharing is allowed only when social access is permitted and the series has a
                    // thumbnail and a title.
                    return (SocialNetworkPostInvoker.AllowSocialNetworkAccess() &&
                            Series != null &&
                            Series.Thumbnail != null &&
                            Series.Title != null);
                });
            }
        }

        #endregion


        public object SeriesModel { get; set; }

        private void UpdateSocialShareVisualState()
        {
            // Chooses the share state from social access alone; it doesn't check the series fields
            // that ShareCommand needs.
            CurrentVisualStateName = (SocialNetworkPostInvoker.AllowSocialNetworkAccess()) ? EnableShareVisualStateName : DisableShareVisualStateName;
        }
    } 
}
