/*
 * Keeps the gamepad legend on the Xbox application frame (the A, B, X and Y labels) in step with
 * navigation, and runs the action behind B, X and Y. StartService only subscribes to the
 * frame-loaded message. Its handler sets the A label, makes B go back, subscribes to navigation
 * messages and arranges for the button handler to be hooked once the frame has loaded. Each
 * navigation message then rewrites the labels and the X and Y actions from the item's legend type.
 * A button press runs whatever the three action fields hold at that moment.
 */
using System;
using System.Windows;
using Microsoft.Xbox.Controls;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.Sound;
using MIVEVEX.Xbox.Common.Resources;

namespace MIVEVEX.Xbox.Services.Legend
{
    using Legend = Microsoft.Xbox.Controls.Legend;

    public class LegendService : IAppService, ILegendService
    {
        /// <summary>
        /// Set to the back action by each frame-loaded message; navigation messages change only the
        /// B label, never this action.
        /// </summary>
        private Action gamePadActionB;
        /// <summary>
        /// Null while the current page shows no X label, so pressing X then does nothing.
        /// </summary>
        private Action gamePadActionX;
        /// <summary>
        /// Null while the current page shows no Y label, so pressing Y then does nothing.
        /// </summary>
        private Action gamePadActionY;

        /// <summary>
        /// Navigation messages are not subscribed here but in the frame-loaded handler, so
        /// navigation before the frame loads leaves the legend untouched.
        /// </summary>
        public void StartService()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<XboxApplicationFrameLoadedMessage>(this, XboxApplicationFrameLoadedMessageHandler);
        }

        public void StopService()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister<XboxApplicationFrameLoadedMessage>(this, XboxApplicationFrameLoadedMessageHandler);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister<NavigatedMessage>(this, OnNavigatedMessage);
            // The next frame-loaded message hooks them again (the button handler once the frame
            // loads).
            if (RootVisual != null)
            {
                RootVisual.Loaded -= OnLoaded;
                RootVisual.GamePadButtonDown -= GamePadButtonDown;
            }
        }

        private void XboxApplicationFrameLoadedMessageHandler(XboxApplicationFrameLoadedMessage message)
        {
            // RootVisual is null until the application's root visual is an XboxApplicationFrame;
            // the message is then ignored and nothing gets hooked.
            if (RootVisual == null)
            {
                return;
            }
            // The button handler is hooked on Loaded because the frame may not yet take input when
            // this message arrives. Detached first, so a repeated message hooks it once.
            RootVisual.Loaded -= OnLoaded;
            RootVisual.Loaded += OnLoaded;

            // The A label is set only here; a view can change it through
            // SetAButtonTextLocalizationKey.
            Legend.SetAButtonText(RootVisual, Localization.GetByLocalizationKey("LegendDefaultA"));
            gamePadActionB = SendGoBackMessage;
            // Unregistering first keeps a single subscription when the message repeats, so each
            // navigation updates the legend once.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister<NavigatedMessage>(this, OnNavigatedMessage);
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<NavigatedMessage>(this, OnNavigatedMessage);
        }

        /// <summary>
        /// Reads the root visual on every access instead of caching it; null when the root is not
        /// an XboxApplicationFrame.
        /// </summary>
        private static Microsoft.Xbox.Controls.XboxApplicationFrame RootVisual
        {
            get { return Application.Current.RootVisual as Microsoft.Xbox.Controls.XboxApplicationFrame; }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (RootVisual == null)
            {
                return;
            }
            // Removing before adding stops repeated Loaded events from stacking handlers, which
            // would run an action twice per press.
            RootVisual.GamePadButtonDown -= GamePadButtonDown;
            RootVisual.GamePadButtonDown += GamePadButtonDown;
        }

        private void GamePadButtonDown(object sender, System.Windows.Input.GamePadButtonEventArgs e)
        {
            // The A button and any other button are ignored here.
            switch (e.Button)
            {
                case System.Windows.Input.GamePadButton.B:
                    if (gamePadActionB != null)
                        gamePadActionB();
                    break;
                case System.Windows.Input.GamePadButton.X:
                    if (gamePadActionX != null)
                        gamePadActionX();
                    break;
                case System.Windows.Input.GamePadButton.Y:
                    if (gamePadActionY != null)
                        gamePadActionY();
                    break;
            }
        }

        /// <summary>
        /// Every branch sets the B label and both the X and Y labels with their actions, so no X or
        /// Y action from the previous page survives. For example, a Search item gives B the back
        /// text, X the app-home text and action, and Y a blank label with no action.
        /// </summary>
        private void OnNavigatedMessage(NavigatedMessage message)
        {
            if (message == null)
            {
                return;
            }
            var refAppNavigationItem = message.RefAppNavigationItem;
            if (refAppNavigationItem == null)
            {
                return;
            }
            switch (refAppNavigationItem.LegendType)
            {
                case NavigationItemType.Home:
                    Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendExit"));
                    Legend.SetXButtonText(RootVisual, string.Empty);
                    gamePadActionX = null;
                    Legend.SetYButtonText(RootVisual, Localization.GetByLocalizationKey("LegendSearch"));
                    gamePadActionY = SendGoToSearchMessage;
                    break;
                case NavigationItemType.Search:
                    Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendBack"));
                    Legend.SetXButtonText(RootVisual, Localization.GetByLocalizationKey("LegendAppHome"));
                    gamePadActionX = SendGoAppHomeMessage;
                    Legend.SetYButtonText(RootVisual, string.Empty);
                    gamePadActionY = null;
                    break;
                case NavigationItemType.Endpoint:
                    // B shows the exit text when the item's back action is ExitApp and the back
                    // text otherwise; what B does stays the same.
                    if (refAppNavigationItem.BackActionValue == BackAction.ExitApp)
                    {
                        Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendExit"));
                    }
                    else
                    {
                        Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendBack"));
                    }
                    Legend.SetXButtonText(RootVisual, string.Empty);
                    gamePadActionX = null;
                    Legend.SetYButtonText(RootVisual, string.Empty);
                    gamePadActionY = null;
                    break;
                case NavigationItemType.ModalDialog:
                    if (refAppNavigationItem.BackActionValue == BackAction.ExitApp)
                    {
                        Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendExit"));
                    }
                    else
                    {
                        Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendBack"));
                    }
                    Legend.SetXButtonText(RootVisual, string.Empty);
                    gamePadActionX = null;
                    Legend.SetYButtonText(RootVisual, string.Empty);
                    gamePadActionY = null;
                    break;
                // Any other legend type gets all three: back on B, app home on X and search on Y.
                default:
                    Legend.SetBButtonText(RootVisual, Localization.GetByLocalizationKey("LegendBack"));
                    Legend.SetXButtonText(RootVisual, Localization.GetByLocalizationKey("LegendAppHome"));
                    gamePadActionX = SendGoAppHomeMessage;

                    Legend.SetYButtonText(RootVisual, Localization.GetByLocalizationKey("LegendSearch"));
                    gamePadActionY = SendGoToSearchMessage;
                    break;
            }
        }

        /// <summary>
        /// Sets the label on the given element rather than on the frame, looking the text up by key
        /// at call time.
        /// </summary>
        public void SetAButtonTextLocalizationKey(FrameworkElement frameworkElement, string legendTextLocalizationKey)
        {
            Legend.SetAButtonText(frameworkElement, Localization.GetByLocalizationKey(legendTextLocalizationKey));
        }

        /// <summary>
        /// Injected and may be null, which is why SendGoBackMessage checks it before playing a
        /// sound.
        /// </summary>
        [Ninject.InjectAttribute]
        public ISoundService SoundService { get; set; }

        private static void SendGoAppHomeMessage()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new NavigateToMessage(Pages.HomePage));   
        }

        private static void SendCloseSearchMessage()
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new NavigateBackMessage());
        }

        private static void SendGoToSearchMessage()
        {
            // Navigates to the search page, passing an empty string as the second argument.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new NavigateToMessage(Pages.SearchPage,string.Empty));
        }

        private void SendGoBackMessage()
        {
            // The back sound plays before the back message is sent.
            if (SoundService != null)
            {
                SoundService.PlayNavigateBackSound();
            }
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new NavigateBackMessage());
        }
    }
}
