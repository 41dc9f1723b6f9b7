/*
 * View model for the live "on now" screen. When data is set, it shows the search-in-progress
 * state, broadcasts browsing presence and asks the videos provider for live events, with
 * GetVideosCompleted as the callback. The callback takes the first result as a ProgramModel, marks
 * it live and points its Video at the configured live stream URL. It then switches to the
 * items-available state and publishes the program for binding; an empty result switches to the
 * missing-items state instead. PlayVideoCommand later hands the published Program to the playback
 * invoker.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Command;
using Ninject;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Presence;
using MIVEVEX.Xbox.Services.SignedInGamers;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.UI.Player;
using MIVEVEX.Xbox.Common;

namespace MIVEVEX.Xbox.UI.Live
{
    public class OnNowViewModel : CoreViewModel
    {
        #region Private Members

        /// <summary>
        /// Names of the visual states the view switches between: searching while the request runs,
        /// then items available or missing items depending on the result.
        /// </summary>
        private const string missingItemsStateName = "MissingItemsState";
        private const string itemsAvailableState = "ItemsAvailableState";
        private const string searchInProgressState = "SearchInProgressState";
        #endregion

        #region Injections
        [Inject]
        public IVideosDataProvider VideosDataProvider { get; set; }

        [Inject]
        public IPresenceService PresenceService { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public IProgramPlaybackInvoker ProgramPlaybackInvoker { get; set; }
        #endregion


        #region Private Properties
        private ProgramModel program;
        #endregion

        #region Public Properties
        /// <summary>
        /// The setter raises PropertyChanged so the bound view and PlayVideoCommand pick up the
        /// live program once the callback assigns it.
        /// </summary>
        public ProgramModel Program
        {
            get { return program; }
            set
            {
                program = value;
                RaisePropertyChanged("Program");
            }
        }
        #endregion

        #region Handle Navigation
        /// <summary>
        /// Sets the searching state before the request starts, so the view shows progress until
        /// GetVideosCompleted replaces it with one of the two result states.
        /// </summary>
        public override void OnDataSet()
        {
            CurrentVisualStateName = searchInProgressState;

            PresenceService.BroadcastBrowsingPresence();
            VideosDataProvider.GetLiveEvents(GetVideosCompleted);

        }

        /// <summary>
        /// Only the first live event is used; any further results are ignored.
        /// </summary>
        protected void GetVideosCompleted(List<MediaContentModel> result)
        {
            if (result.Count > 0)
            {
                // The local variable shadows the field; it is fully prepared (live flag and stream
                // URL) before being assigned to Program.
                ProgramModel program = result[0] as ProgramModel;
                program.IsLive = true;
                program.Video = new Uri(Settings.LiveStreamUrl);
                // The state change and the Program assignment are queued together through
                // BeginInvoke, so the view switches state and receives the ready program in that
                // order.
                BeginInvoke(() =>
                {
                    CurrentVisualStateName = itemsAvailableState;
                    Program = program;
                });
            }
            else
            {
                CurrentVisualStateName = missingItemsStateName;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of this property builds a new RelayCommand, and the command does nothing while
        /// Program is still null.
        /// </summary>
        public ICommand PlayVideoCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (Program == null) return;

                    // IsLive is set again before playback, so the invoker always receives the
                    // program flagged as live.
                    Program.IsLive = true;
                    ProgramPlaybackInvoker.PlayProgram(Program);
                });
            }
        }
        #endregion
    }
}
