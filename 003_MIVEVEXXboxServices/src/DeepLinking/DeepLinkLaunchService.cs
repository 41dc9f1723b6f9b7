/*
 * Turns a launch string received at application startup into a deep-link target, then navigates to
 * that target when asked. StartService registers startup and cancel handlers on the default
 * messenger. The startup handler passes the launch string to SetDeepLinkTargetParameters, which
 * records the launch type and target id. LaunchDeepLink reads that state, looks the target up
 * through the injected video provider where needed, and sends a navigation or error message.
 * CancelDeepLink clears the launched flag, so later LaunchDeepLink calls do nothing.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Common.Exceptions;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Services.Messages;
using Ninject;

namespace MIVEVEX.Xbox.Services.DeepLinking
{
    public class DeepLinkLaunchService : IDeepLinkLaunchService, IAppService
    {
        /// <summary>
        /// The input text is compared against these member names after upper-casing, so renaming a
        /// member changes which launch strings are accepted.
        /// </summary>
        private enum LaunchTypes
        {
            LIVE,
            VIDEO,
            SHOW,
            PLAYLIST
        }

        /// <summary>
        /// Defaults to LIVE, the first member, so it is only meaningful once
        /// IsApplicationLaunchedDeepLinked is true.
        /// </summary>
        private LaunchTypes LaunchType { get; set; }

        public const char LaunchParameterDelimiter = '/';

        /// <summary>
        /// Filled by Ninject property injection; LaunchDeepLink uses it for every launch type
        /// except LIVE.
        /// </summary>
        [Inject]
        public IVideosDataProvider VideoDataProvider { get; set; }
        public bool IsApplicationLaunchedDeepLinked { get; private set; }

        /// <summary>
        /// Set only when parsing throws; LaunchDeepLink then shows the error screen instead of
        /// navigating.
        /// </summary>
        private bool IsDeepLinkInputParameterInvalid { get; set; }
        private string TargetId { get; set; }

        /// <summary>
        /// Accepts LIVE, or TYPE/id where TYPE is SHOW, VIDEO or PLAYLIST and there is exactly one
        /// delimiter; case is ignored. For example, 'video/ 42 ' gives VIDEO with TargetId '42',
        /// while 'show/1/2' splits into three parts and is ignored. Null, empty or unmatched input
        /// leaves all state unchanged, including a flag set by an earlier call.
        /// </summary>
        public void SetDeepLinkTargetParameters(string inputParameters)
        {
            try
            {
                if (!string.IsNullOrEmpty(inputParameters))
                {
                    if (inputParameters.ToUpperInvariant().Trim().Equals(LaunchTypes.LIVE.ToString()))
                    {
                        LaunchType = LaunchTypes.LIVE;
                        IsApplicationLaunchedDeepLinked = true;
                    }
                    else
                    {
                        string[] inputParametersList = inputParameters.Split(LaunchParameterDelimiter);
                        if (inputParametersList.Length == 2)
                        {
                            if (inputParametersList[0].ToUpperInvariant().Equals(LaunchTypes.SHOW.ToString()) ||
                                inputParametersList[0].ToUpperInvariant().Equals(LaunchTypes.VIDEO.ToString()) ||
                                inputParametersList[0].ToUpperInvariant().Equals(LaunchTypes.PLAYLIST.ToString()))
                            {
                                // The first segment has already been checked against the three
                                // names, so this parse maps to one of them.
                                LaunchType = (LaunchTypes) Enum.Parse(
                                    typeof (LaunchTypes), inputParametersList[0].ToUpperInvariant(), true);
                                
                                TargetId = inputParametersList[1].Trim();

                                IsApplicationLaunchedDeepLinked = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                IsDeepLinkInputParameterInvalid = true;
            }
        }

        public void CancelDeepLinkMessageHandler(DeepLinkCanceledMessage msg)
        {
            CancelDeepLink();
        }

        public IMessenger MessengerInstance
        {
            get { return Messenger.Default; }
        }

        /// <summary>
        /// Returns false when no deep link was recorded or it was cancelled; LIVE returns true at
        /// once. For VIDEO, SHOW and PLAYLIST, launched is set inside the provider callback, so the
        /// result is true only if that callback has already run and found the item by the time the
        /// method returns.
        /// </summary>
        public bool LaunchDeepLink()
        {
            bool launched = false;
            if (!IsApplicationLaunchedDeepLinked)
            {
                return false;
            }

            if (IsDeepLinkInputParameterInvalid)
            {
                NavigateToDeepLinkErrorScreen();
                return false;
            }

            if (LaunchType == LaunchTypes.LIVE)
            {   
                launched = true;
                // Navigation to the live page goes through DispatcherTimerHelper with a one-second
                // TimeSpan.
                DispatcherTimerHelper.On(new TimeSpan(0, 0, 0, 1), 
                    new Action(() => Messenger.Default.Send(new NavigateToMessage(Pages.LivePivotPage))), null);
            }
            else if (LaunchType == LaunchTypes.VIDEO)
            {
                // If the provider returns a null model, the user is sent to the error screen
                // instead of the program page.
                VideoDataProvider.GetVideo(TargetId, videoModel =>
                {
                    if (videoModel != null)
                    {
                        launched = true;
                        Messenger.Default.Send(new NavigateToMessage(Pages.ProgramPivotPage, videoModel));
                    }
                    else
                    {
                        NavigateToDeepLinkErrorScreen();
                    }
                });
            }
            else if (LaunchType == LaunchTypes.SHOW)
            {
                VideoDataProvider.GetSeries(TargetId, seriesModel =>
                {
                    if (seriesModel != null)
                    {
                        launched = true;
                        Messenger.Default.Send(new NavigateToMessage(Pages.SeriesPivotPage, seriesModel));
                    }
                    else
                    {
                        NavigateToDeepLinkErrorScreen();
                    }
                });
            }
            else // Must be a playlist.
            {
                VideoDataProvider.GetPlaylistVideos(TargetId, (videos, playlistName) =>
                {
                    if (videos != null)
                    {
                        launched = true;
                        // The playlist page receives a two-element array: the playlist name first,
                        // then the video list.
                        Messenger.Default.Send(new NavigateToMessage(Pages.DeepLinkPlaylistPage, new object[] { playlistName, videos }));
                    }
                });
            }
            return launched;
        }
        
        /// <summary>
        /// Offers only the exit-application option alongside the localized not-found title and
        /// message.
        /// </summary>
        private static void NavigateToDeepLinkErrorScreen()
        {
            Messenger.Default.Send(new NavigateToErrorMessage(new ErrorData
            {
                Title = Localization.GetByLocalizationKey("ErrorDeepLinkedProgramNotFoundTitle"),
                Message = Localization.GetByLocalizationKey("ErrorDeepLinkedProgramNotFoundMessage"),
                ErrorOptionsProvided = ErrorOptions.ExitApplication
            }));
        }

        /// <summary>
        /// Does nothing when the startup parameters have no XboxLaunchData entry, and it runs only
        /// after StartService has registered it.
        /// </summary>
        protected void ApplicationStartupMessageHandler(ApplicationStartupMessage msg)
        {
            string launchString;
            if (msg.InitializationParameters.TryGetValue("XboxLaunchData", out launchString))
            {
                SetDeepLinkTargetParameters(launchString);
            }
        }

        public void StartService()
        {
            MessengerInstance.Register<DeepLinkCanceledMessage>(this, true, CancelDeepLinkMessageHandler);
            MessengerInstance.Register<ApplicationStartupMessage>(this, true, ApplicationStartupMessageHandler);
        }

        public void StopService()
        {
            MessengerInstance.Unregister<DeepLinkCanceledMessage>(this, CancelDeepLinkMessageHandler);
            MessengerInstance.Unregister<ApplicationStartupMessage>(this, ApplicationStartupMessageHandler);
        }

        /// <summary>
        /// Clears only the launched flag; the launch type and target id remain set.
        /// </summary>
        public void CancelDeepLink()
        {
            IsApplicationLaunchedDeepLinked = false;
        }
    }
}
