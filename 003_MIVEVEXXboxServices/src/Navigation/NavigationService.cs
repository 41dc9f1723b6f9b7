using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.Xbox.Controls;

using Ninject;

using MIVEVEX.Xbox.Common.Exceptions;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Sound;

namespace MIVEVEX.Xbox.Services.Navigation
{
    /// <summary>
    /// Turns navigation messages into frame navigation, passes post-navigation data through a
    /// query-string key, and handles back and exit.
    /// </summary>
    public class NavigationService : IAppService, INavigationService
    {
        /// <summary>
        /// Query-string name under which the key for the post-navigation data is sent to the target
        /// page.
        /// </summary>
        private const string StateQueryStringParamName = "_state";

        [Inject]
        public ISoundService SoundService { get; set; }

        /// <summary>
        /// Start our service
        /// </summary>
        public void StartService()
        {
            // These registrations keep strong references to the handlers, so StopService must
            // unregister them, or this service will stay alive and keep handling messages.
            MessengerInstance.Register<NavigateToMessage>(this, true, OnNavigateToMessage);
            MessengerInstance.Register<ApplicationStartupMessage>(this, true, OnApplicationStartupMessage);
            MessengerInstance.Register<NavigateBackMessage>(this, true, OnNavigateBackMessage);
            MessengerInstance.Register<ApplicationShutdownMessage>(this, true, OnApplicationShutdownMessage);
            MessengerInstance.Register<NavigateToErrorMessage>(this, true, OnNavigateToErrorMessage);
            MessengerInstance.Register<OpenMoreViewMessage>(this, true, OnOpenMoreViewMessage);
        }

        /// <summary>
        /// This is the message handler for NavigationTo command
        /// </summary>
        /// <param name="msg"></param>
        void OnNavigateToMessage(NavigateToMessage msg)
        {
            // Marshals the request to the UI thread, because the frame may only be navigated
            // there.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                                                      {
                                                          if (RootVisual == null)
                                                          {
                                                              // Throws on the UI thread, so this failure does not
                                                              // reach the sender of the message.
                                                              throw new NotSupportedException("Application Root Visual must be a View Box for Navigation Service to work");
                                                          }

                                                          var postNavigationStateKey = Guid.NewGuid();

                                                          if(msg.Data != null)
                                                          {
                                                              // Loops until the GUID is unused, so data already
                                                              // stored is never overwritten.
                                                              while (postNavigationState.ContainsKey(postNavigationStateKey))
                                                              {
                                                                  postNavigationStateKey = Guid.NewGuid();
                                                              }

                                                              postNavigationState.Add(postNavigationStateKey, msg.Data);    
                                                          }

                                                          if(msg.Data == null)
                                                          {
                                                              Navigate(msg.PageSourceUri);
                                                          }
                                                          else
                                                          {
                                                              // For example, "/A.xaml" becomes
                                                              // "/A.xaml?_state=<guid>"; the target page reads it
                                                              // back through GetPostNavigationData.
                                                              var navigationUri = string.Format( CultureInfo.InvariantCulture, "{0}?{1}={2}", msg.PageSourceUri.OriginalString, StateQueryStringParamName, postNavigationStateKey );
                                                              var sourceWithState = new Uri( navigationUri, UriKind.Relative );
                                                              Navigate( sourceWithState );
                                                          }   
                                                      }); 
        }

        /// <summary>
        /// Handler for when the root visual navigated has finished and we are on the new page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnNavigated( object sender, NavigationEventArgs e )
        {
            // The page is null when it does not implement IRefAppNavigationItem, and subscribers
            // must allow for that.
            var refappNavigationItem = ( ( ContentControl )RootVisual ).Content as IRefAppNavigationItem;
            Messenger.Default.Send( new NavigatedMessage( refappNavigationItem ) );
        }

        /// <summary>
        /// Method used to retrieve post-navigation data set from a NavigateTo call, should only be called during the page's navigation state
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public object GetPostNavigationData( NavigationContext navigationContext )
        {
            // Throws if the key in the query string is not a valid GUID or has no stored entry.
            // Entries are never removed, so going back to the page still finds its data.
            if (navigationContext.QueryString.ContainsKey(StateQueryStringParamName))
            {
                return postNavigationState[new Guid(navigationContext.QueryString[StateQueryStringParamName])];
            }

            return null;
        }

        /// <summary>
        /// This is the message handler for Navigation Back Command.
        /// </summary>
        /// <param name="msg">Message</param>
        void OnNavigateBackMessage(NavigateBackMessage msg)
        {
            // When there is no history, going back means asking to exit.
            if (((Frame)RootVisual).CanGoBack)
            {
                GoBack();
            }
            else
            {
                ConfirmApplicationShutdown();
            }
        }

        /// <summary>
        /// Check the back action value from the infrastructure and then based on this value either navigate back, 
        /// navigate to home or confirm the app shutdown.
        /// </summary>
        void GoBack()
        {
            // A page can override going back: it can do nothing, ask to confirm exit, or jump to the
            // home page instead of returning through history.
            var refappNavigationItem = ( ( ContentControl )RootVisual ).Content as IRefAppNavigationItem;
            if (refappNavigationItem != null)
            {
                if (refappNavigationItem.BackActionValue == BackAction.None)
                {
                    return;
                }

                if (refappNavigationItem.BackActionValue == BackAction.ExitApp)
                {
                    ConfirmApplicationShutdown();
                    return;
                }

                if(refappNavigationItem.BackActionValue == BackAction.NavigateHome)
                {
                    // DeepLinkCanceledMessage goes out before the home navigation, so the UI
                    // leaves its deep-link state first.
                    MessengerInstance.Send(new DeepLinkCanceledMessage());
                    MessengerInstance.Send(new NavigateToMessage(Pages.HomePage));
                    return;
                }
            }

            // NavigatingMessage is sent before the frame moves back, matching the order that
            // Navigate uses.
            MessengerInstance.Send(new NavigatingMessage());
            (( Frame )RootVisual).GoBack();
        }

        /// <summary>
        /// This is the message handler for ApplicationShutdownMessage.
        /// </summary>
        /// <param name="msg">Message</param>
        void OnApplicationShutdownMessage(ApplicationShutdownMessage msg)
        {
            PerformApplicationShutdown();
        }

        /// <summary>
        /// We want to confirm that the user wants to exit, so send them to the confirm page.
        /// </summary>
        void ConfirmApplicationShutdown()
        {
            // The exit page is pushed like any other page; going back from it depends on that
            // page's BackActionValue.
            Navigate(Pages.ConfirmExitPage);
        }

        /// <summary>
        /// Play a 'closing the channel' sound and then exit the application
        /// </summary>
        void PerformApplicationShutdown()
        {
            if (SoundService != null)
            {
                // Shutdown waits until the back sound has finished playing.
                SoundService.PlayNavigateBackSound(() => Application.Current.Shutdown());    
            }
            else
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Null when the root visual is not an XboxApplicationFrame, and the casts below then
        /// throw.
        /// </summary>
        XboxApplicationFrame RootVisual
        {
            get { return Application.Current.RootVisual as XboxApplicationFrame; }
        }

        public IMessenger MessengerInstance
        {
            get { return Messenger.Default; }
        }

        /// <summary>
        /// Stop our service
        /// </summary>
        public void StopService()
        {
            MessengerInstance.Unregister<NavigateToMessage>(this, OnNavigateToMessage);
            MessengerInstance.Unregister<ApplicationStartupMessage>(this, OnApplicationStartupMessage);
            MessengerInstance.Unregister<NavigateBackMessage>(this, OnNavigateBackMessage);
            MessengerInstance.Unregister<ApplicationShutdownMessage>(this, OnApplicationShutdownMessage);
            MessengerInstance.Unregister<NavigateToErrorMessage>(this, OnNavigateToErrorMessage);
            MessengerInstance.Unregister<OpenMoreViewMessage>(this, OnOpenMoreViewMessage);
            // Attached by the startup message, which a restarted service takes again.
            if (RootVisual != null)
            {
                ((Frame)RootVisual).Navigated -= OnNavigated;
            }
        }

        /// <summary>
        /// The Navigated handler is attached at startup, because the root frame may not exist when
        /// the service starts.
        /// </summary>
        private void OnApplicationStartupMessage(ApplicationStartupMessage msg)
        {
            ((Frame)RootVisual).Navigated += OnNavigated;
        }

        /// <summary>
        /// This is the message handler for ErrorPrompt Navigation
        /// </summary>
        /// <param name="msg"></param>
        private void OnNavigateToErrorMessage(NavigateToErrorMessage msg)
        {
            // Sends the error data on to the error page through the same mechanism that stores
            // data under a key.
            OnNavigateToMessage(new NavigateToMessage(Pages.ErrorPromptPage, msg.Data));
        }

        /// <summary>
        /// Opens a list's full contents on the More page.
        /// </summary>
        private void OnOpenMoreViewMessage(OpenMoreViewMessage msg)
        {
            OnNavigateToMessage(new NavigateToMessage(Pages.MoreOverflowPage, msg.MorePageData));
        }

        /// <summary>
        /// Send a message indicating we are about to Navigate.
        /// </summary>
        /// <param name="source">Navigation Source uri.</param>
        private void Navigate(Uri source)
        {
            MessengerInstance.Send(new NavigatingMessage());
            ((Frame) RootVisual).Navigate(source);
        }

        /// <summary>
        /// Grows with every navigation that carries data; nothing ever removes an entry.
        /// </summary>
        private Dictionary<Guid, object> postNavigationState = new Dictionary<Guid, object>();
    }
}
