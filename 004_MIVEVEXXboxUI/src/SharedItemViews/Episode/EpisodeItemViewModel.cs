/*
 * Item view model for one episode in a list. It turns stored playback progress into a fraction
 * from 0 to 1 and picks visual states for watch status and for direct play. Progress and the watch
 * state are recomputed whenever EpisodeModel is assigned, and again in OnDataSet, which also sets
 * the direct-play state. The play command either hands the episode to the playback invoker or
 * opens the program pivot page. Two items are equal when both have an episode model with the same
 * id.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.ParentalControl;
using MIVEVEX.Xbox.UI.Player;
using Ninject;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Episode
{
    public class EpisodeItemViewModel : SharedItemViewModel , IEquatable<EpisodeItemViewModel>
    {
        /// <summary>
        /// Watch-status state names chosen by UpdateProgressVisualState.
        /// </summary>
        private const string NotWatchedState = "NotWatchedState";
        private const string InProgressState = "InProgressState";
        private const string EndedState = "EndedState";
        /// <summary>
        /// Direct-play state names chosen by UpdateDirectPlayVisualState. Both groups write the
        /// same CurrentVisualStateName, so whichever runs last wins.
        /// </summary>
        private const string DirectPlaybackEnabledStateName = "DirectPlaybackEnabledState";
        private const string DirectPlaybackDisabledStateName = "DirectPlaybackDisabledState";

        [Inject]
        public IPlaybackProgressDataRepository PlaybackProgressDataRepository { get; set; }

        [Inject]
        public IProgramPlaybackInvoker ProgramPlaybackInvoker { get; set; }

        private double playbackProgress;

        public double PlaybackProgress
        {
            get { return playbackProgress; }
            set
            {
                playbackProgress = value;
                RaisePropertyChanged("PlaybackProgress");
            }
        }

        public string FormattedReleaseDate { get; set; }

        public bool IsCompleted { get; set; }

        private EpisodeModel episodeModel;

        public EpisodeModel EpisodeModel
        {
            get { return episodeModel; }
            set
            {
                episodeModel = value;
                RaisePropertyChanged("EpisodeModel");
                // UpdateProgress calls the injected progress repository, so that property must be
                // set before EpisodeModel is assigned.
                UpdateProgress();
                UpdateProgressVisualState();
            }
        }

        public override void OnDataSet()
        {
            base.OnDataSet();

            if (EpisodeModel != null)
            {
                UpdateProgress();
                UpdateProgressVisualState();
                // This runs last, so after OnDataSet the direct-play state replaces the
                // watch-status state set just before it.
                UpdateDirectPlayVisualState();
            }
        }

        private void UpdateDirectPlayVisualState()
        {
            if (this.IsDirectPlaybackEnabled)
            {
                CurrentVisualStateName = EpisodeItemViewModel.DirectPlaybackEnabledStateName;
            }
            else
            {
                CurrentVisualStateName = EpisodeItemViewModel.DirectPlaybackDisabledStateName;
            }
        }

        private void UpdateProgress()
        {
            // A completed episode shows full progress whatever position was saved.
            IsCompleted = PlaybackProgressDataRepository.GetCompleted(EpisodeModel);

            if (IsCompleted)
            {
                PlaybackProgress = 1;
                return;
            }

            double progressInSeconds = PlaybackProgressDataRepository.GetProgress(EpisodeModel).TotalSeconds;

            // A zero saved position means the episode has not been watched.
            if (progressInSeconds == 0)
            {
                PlaybackProgress = 0;
                return;
            }

            // Example: 900 s watched of an 1800 s episode gives 0.5, and 2000 s of 1800 s is
            // capped at 1. A negative position is raised to 0. A zero duration skips the division
            // and leaves PlaybackProgress at its previous value.
            if (EpisodeModel.Duration.TotalSeconds != 0)
            {
                var progressPercentage = Math.Min(progressInSeconds / EpisodeModel.Duration.TotalSeconds, 1);
                PlaybackProgress = Math.Max(progressPercentage, 0);
            }
        }

        public void UpdateProgressVisualState()
        {
            if (IsCompleted)
            {
                CurrentVisualStateName = EndedState;
            }
            else
            {
                // Exactly 0 means not watched; any positive fraction, however small, counts as in
                // progress.
                CurrentVisualStateName = PlaybackProgress == 0 ? NotWatchedState : InProgressState;
            }
        }

        public ICommand PlayVideoCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // With direct playback the episode starts at once; otherwise it opens on its
                    // program pivot page.
                    if (IsDirectPlaybackEnabled)
                    {
                        ProgramPlaybackInvoker.PlayProgram(EpisodeModel);
                    }
                    else
                    {
                        this.MessengerInstance.Send(new NavigateToMessage(Pages.ProgramPivotPage, EpisodeModel));
                    }
                });
            }
        }

        #region Equality overrides

        public bool Equals(EpisodeItemViewModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Two items without an episode model are equal only if they are the same instance.
            // Otherwise equality rests only on the episode id.
            return EpisodeModel != null && other.EpisodeModel != null && Equals(other.EpisodeModel.Id, EpisodeModel.Id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a subclass instance never equals an EpisodeItemViewModel
            // through this overload.
            if (obj.GetType() != typeof (EpisodeItemViewModel)) return false;
            return Equals((EpisodeItemViewModel) obj);
        }

        public override int GetHashCode()
        {
            // The id is boxed so that a missing model or a null id hashes to 0. Equal items share
            // an id, so they also share a hash.
            object id = episodeModel != null ? (object)episodeModel.Id : null;
            return id != null ? id.GetHashCode() : 0;
        }

        public static bool operator ==(EpisodeItemViewModel left, EpisodeItemViewModel right)
        {
            // This resolves to static object.Equals: two nulls are equal, one null is unequal, and
            // otherwise the Equals(object) override decides.
            return Equals(left, right);
        }

        public static bool operator !=(EpisodeItemViewModel left, EpisodeItemViewModel right)
        {
            return !Equals(left, right);
        }

        #endregion

        private bool isDirectPlaybackEnabled;
        public bool IsDirectPlaybackEnabled
        {
            get
            {
                return isDirectPlaybackEnabled;
            }
            set
            {
                // This setter does not refresh the direct-play visual state; only OnDataSet does
                // that.
                isDirectPlaybackEnabled = value;
                RaisePropertyChanged("IsDirectPlaybackEnabled");
            }
        }
    }
}
