/*
 * Sets up the app-wide voice commands once the application frame has loaded. It wires the shared
 * GoBack command, builds Home and Search commands, loads their phrases into one grammar and starts
 * recognition. After that, each NavigatedMessage replaces the commands this service shows in the
 * voice bar's primary list, choosing them by the page's legend type. StartService only waits for
 * the frame-loaded message. StopService stops recognition and detaches the message and GoBack
 * subscriptions.
 */
using System.Collections.Generic;
using System.Windows;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Common.Resources;

using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.Services.VuiApp
{
    public class GlobalVuiAppService : IAppService
    {
        /// <summary>
        /// Holds the commands this service has put into VuiBar.Current.PrimaryCommands for the
        /// current page, so the next navigation removes exactly those and leaves other primary
        /// commands in place.
        /// </summary>
        private readonly List<VuiCommand> activeCommands = new List<VuiCommand>();

        private VuiCommand homeCommand;
        public VuiCommand HomeCommand
        {
            get { return this.homeCommand; }
            private set { this.homeCommand = value; }
        }

        private VuiCommand searchCommand;
        public VuiCommand SearchCommand
        {
            get { return this.searchCommand; }
            private set { this.searchCommand = value; }
        }

        /// <summary>
        /// A single grammar instance. Every frame load adds the Home and Search phrases to it and
        /// loads it into the voice bar again.
        /// </summary>
        private readonly VuiGrammar serviceGrammar = new VuiGrammar();

        #region IAppService Members

        public void StartService()
        {
            // All command setup waits for the frame-loaded message.
            Messenger.Default.Register<XboxApplicationFrameLoadedMessage>(this, OnXboxApplicationFrameLoaded);
        }

        public void StopService()
        {
            // Recognition is stopped before the subscriptions are removed.
            VuiBar.Current.StopRecognition();
            Messenger.Default.Unregister<XboxApplicationFrameLoadedMessage>(this, OnXboxApplicationFrameLoaded);
            Messenger.Default.Unregister<NavigatedMessage>(this, OnNavigatedMessage);
            VuiCommands.GoBack.Executed -= this.OnGoBackExecuted;
        }

        /// <summary>
        /// Called when the XboxApplicationFrame is loaded.
        /// </summary>
        private void OnXboxApplicationFrameLoaded(XboxApplicationFrameLoadedMessage msg)
        {
            // Unregister, in the case that we are reinitializing the frame
            Messenger.Default.Unregister<NavigatedMessage>(this, OnNavigatedMessage);
            // Without the preceding unregister, each frame reload would add another handler, and
            // every navigation would then add the page commands once per handler.
            Messenger.Default.Register<NavigatedMessage>(this, OnNavigatedMessage);

            this.InitializeGoBackCommand();
            // The commands are built before LoadGrammar so the grammar already holds their phrases
            // when it is loaded.
            this.InitializeGoHomeCommand(this.serviceGrammar);
            this.InitializeSearchCommand(this.serviceGrammar);

            VuiBar.Current.LoadGrammar(this.serviceGrammar);
            VuiBar.Current.StartRecognition();
        }

        /// <summary>
        /// Initialize the search VUI command
        /// </summary>
        /// <param name="grammar">The grammar to update</param>
        private void InitializeSearchCommand(VuiGrammar grammar)
        {
            // The same localized text serves as the grammar phrase, the semantic value and the
            // display text.
            string goToSearchCommand = Localization.GetByLocalizationKey("GoToSearchCommand");
            // Add the command phrase to the grammar
            grammar.AddPhrase(goToSearchCommand, goToSearchCommand);

            VuiCommand cmd = new VuiCommand();
            cmd.SemanticValue = goToSearchCommand;
            cmd.DisplayText = goToSearchCommand;
            cmd.Persistence = VuiPersistence.Application;
            cmd.TargetCommand = new RelayCommand(() =>
            {
                // Unlike the Home command, Search navigates with an explicit null second argument.
                Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.SearchPage, null));
            });

            // The command is rebuilt on every frame load, and OnNavigatedMessage reads this
            // property when it fills the bar.
            this.SearchCommand = cmd;
        }

        /// <summary>
        /// Initialize the home VUI command
        /// </summary>
        /// <param name="grammar">The grammar to update</param>
        private void InitializeGoHomeCommand(VuiGrammar grammar)
        {
            string goHomeCommand = Localization.GetByLocalizationKey("GoToHomeCommand");
            // Add the command phrase to the grammar
            grammar.AddPhrase(goHomeCommand, goHomeCommand);

            VuiCommand cmd = new VuiCommand();
            cmd.SemanticValue = goHomeCommand;
            cmd.DisplayText = goHomeCommand;
            cmd.Persistence = VuiPersistence.Application;
            cmd.TargetCommand = new RelayCommand(() =>
            {
                Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Pages.HomePage));
            });

            this.HomeCommand = cmd;
        }

        /// <summary>
        /// The Executed handler is detached first, so a reloaded frame keeps one handler on the
        /// shared GoBack command.
        /// </summary>
        private void InitializeGoBackCommand()
        {
            VuiCommands.GoBack.Persistence = VuiPersistence.Application;
            VuiCommands.GoBack.Executed -= this.OnGoBackExecuted;
            VuiCommands.GoBack.Executed += this.OnGoBackExecuted;
        }

        private void OnGoBackExecuted(object obj, VuiCommandExecutedEventArgs arg)
        {
            // Back navigation goes through the messenger resolved from IoC, while the Home and
            // Search commands send on Messenger.Default.
            IoC.Get<IMessenger>().Send<NavigateBackMessage>(new NavigateBackMessage());
        }
        #endregion

        /// <summary>
        /// Handle updating the commands when the navigated page changes.
        /// </summary>
        private void OnNavigatedMessage(NavigatedMessage message)
        {
            // Clean the standard active command list
            foreach (VuiCommand command in this.activeCommands)
            {
                // Only commands this service added are removed, so primary commands added
                // elsewhere stay in the bar.
                VuiBar.Current.PrimaryCommands.Remove(command);
            }

            this.activeCommands.Clear();

            // A null message, or one without a RefAppNavigationItem, leaves the bar with none of
            // this service's commands.
            if (message != null)
            {
                // Save the active commands
                if (message.RefAppNavigationItem != null)
                {
                    switch (message.RefAppNavigationItem.LegendType)
                    {
                        // On the Home page the bar offers Back and Search but no Home command.
                        case NavigationItemType.Home:
                            this.activeCommands.Add(VuiCommands.GoBack);
                            this.activeCommands.Add(SearchCommand);

                            break;
                        // On the Search page the bar offers Back and Home but no Search command.
                        case NavigationItemType.Search:
                            this.activeCommands.Add(VuiCommands.GoBack);
                            this.activeCommands.Add(HomeCommand);
                            break;

                        // Endpoint pages get only the Back command.
                        case NavigationItemType.Endpoint:
                            this.activeCommands.Add(VuiCommands.GoBack);
                            break;
                        case NavigationItemType.ModalDialog:
                            // A modal dialog whose back does nothing gets no back command at all.
                            if (message.RefAppNavigationItem.BackActionValue != BackAction.None)
                            {
                                this.activeCommands.Add(VuiCommands.GoBack);
                            }
                            break;
                        // Any other legend type gets all three commands, added as Back, Home,
                        // Search.
                        default:
                            this.activeCommands.Add(VuiCommands.GoBack);
                            this.activeCommands.Add(HomeCommand);
                            this.activeCommands.Add(SearchCommand);
                            break;
                    }

                    // Commands go into the bar in the order they were added to the list, which is
                    // the order the switch above chose.
                    this.activeCommands.ForEach(command =>
                    {
                        VuiBar.Current.PrimaryCommands.Add(command);
                    });
                }
            }
        }

        /// <summary>
        /// Returns null when the application's root visual is not an XboxApplicationFrame.
        /// </summary>
        private XboxApplicationFrame RootVisual
        {
            get { return Application.Current.RootVisual as XboxApplicationFrame; }
        }
    }
}
