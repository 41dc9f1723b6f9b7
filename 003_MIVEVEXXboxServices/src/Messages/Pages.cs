/*
 * Gives the navigation targets as relative URIs of the form
 * "/Assembly;component/Folder/View.xaml", pointing at XAML views in the UI assembly. Each getter
 * builds a new Uri on every access, so callers may keep or compare them but never share one
 * instance. NavigationService appends "?_state=<guid>" to OriginalString when a NavigateToMessage
 * carries data. These paths must therefore keep no query string of their own, or the result would
 * contain two '?' characters.
 */
using System;

namespace MIVEVEX.Xbox.Services.Messages
{
    public static class Pages
    {
        /// <summary>
        /// Target used by NavigationService when an OpenMoreViewMessage arrives, with the message's
        /// MorePageData as post-navigation data.
        /// </summary>
        public static Uri MoreOverflowPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/MoreOverflow/MoreOverflowView.xaml", UriKind.Relative); } }
        public static Uri PlayerPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/Player/PlayerView.xaml", UriKind.Relative); } }
        public static Uri MostPopularPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/MostPopular/MostPopularView.xaml", UriKind.Relative); } }
        public static Uri ProgramPivotPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/ProgramPivot/ProgramPivotView.xaml", UriKind.Relative); } }
        public static Uri DeepLinkPlaylistPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/DeepLinkPlaylist/DeepLinkPlaylistView.xaml", UriKind.Relative); } }
        public static Uri SeriesPivotPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/SeriesPivot/SeriesPivotView.xaml", UriKind.Relative); } }
        /// <summary>
        /// Sent by NavigationService when the current page's back action is NavigateHome, right
        /// after a DeepLinkCanceledMessage.
        /// </summary>
        public static Uri HomePage { get { return new Uri("/MIVEVEX.Xbox.UI;component/Home/HomeView.xaml", UriKind.Relative); } }
        public static Uri MyPlaylistPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/MyPlaylist/MyPlaylistView.xaml", UriKind.Relative); } }
        public static Uri LivePivotPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/Live/LivePivotView.xaml", UriKind.Relative); } }
        public static Uri SignInPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/SignIn/SignInView.xaml", UriKind.Relative); } }
        /// <summary>
        /// Opened by NavigationService for NavigateToErrorMessage, passing the message's Data
        /// along.
        /// </summary>
        public static Uri ErrorPromptPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/ErrorPrompt/ErrorPromptView.xaml", UriKind.Relative); } }
        /// <summary>
        /// Navigated to directly, without a message, when going back is impossible or the page's
        /// back action is ExitApp.
        /// </summary>
        public static Uri ConfirmExitPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/ConfirmExit/ConfirmExitView.xaml", UriKind.Relative); } }
        public static Uri AuthenticationPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/Authentication/AuthenticationView.xaml", UriKind.Relative); } }
        public static Uri AssociateUserPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/SignInAssociate/AssociateUserView.xaml", UriKind.Relative); } }
        public static Uri AssociateSucceededPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/SignInAssociate/AssociateSucceededView.xaml", UriKind.Relative); } }
        public static Uri SearchPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/Search/SearchView.xaml", UriKind.Relative); } }
        public static Uri OptionSelectorPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/OptionSelector/OptionSelectorView.xaml", UriKind.Relative); } }
        public static Uri PlaybackSettingsPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/PlaybackSettings/PlaybackSettingsView.xaml", UriKind.Relative); } }
        public static Uri UsageSettingPage { get { return new Uri("/MIVEVEX.Xbox.UI;component/UsageSetting/UsageSettingView.xaml", UriKind.Relative); } }
    }
}
