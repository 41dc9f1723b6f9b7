/*
 * Content control that chooses a DataTemplate from the type of its content. Subclasses supply the
 * view types for program, series, episode and extra items. When the content changes, the control
 * enables itself only for non-null content and picks the episode, series or program view type. It
 * then builds a DataTemplate at run time that instantiates that view with ViewModel bound to the
 * data context. When the control itself receives focus, it passes focus on to its first child
 * control for gamepad navigation.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using MIVEVEX.Xbox.UI.SharedItemViews.Episode;
using MIVEVEX.Xbox.UI.SharedItemViews.Program;
using MIVEVEX.Xbox.UI.SharedItemViews.Series;
using MIVEVEX.Xbox.Controls.GamePad;
using MIVEVEX.Xbox.Common.Helpers;

namespace MIVEVEX.Xbox.UI.SharedItemViews
{
    public abstract class VideoDataTemplateSelector : ContentControl
    {
        #region Abstract Properties
        protected abstract Type ProgramItemViewType { get; }
        protected abstract Type SeriesItemViewType { get; }
        protected abstract Type EpisodeItemViewType { get; }
        protected abstract Type ExtraItemViewType { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// Starts disabled, so an empty selector cannot take focus until content arrives.
        /// </summary>
        protected VideoDataTemplateSelector()
        {
            IsEnabled = false;
            GotFocus += VideoDataTemplateSelector_GotFocus;
        }
        #endregion

        #region Template Methods

        /// <summary>
        /// Checks run in the order episode, series, program, and the first match wins, so content
        /// assignable to more than one type gets the earlier template. Content matching none of
        /// them keeps the previous ContentTemplate.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            IsEnabled = (newContent != null);
            if (IsItemOfType(newContent, typeof(EpisodeItemViewModel)))
            {
                ContentTemplate = GetDataTemplate(EpisodeItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(SeriesItemViewModel)))
            {
                ContentTemplate = GetDataTemplate(SeriesItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(ProgramItemViewModel)))
            {
                ContentTemplate = GetDataTemplate(ProgramItemViewType);
            }

            base.OnContentChanged(oldContent, newContent);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Null content never matches, and subclasses of the expected type count as matches because
        /// the check uses IsAssignableFrom.
        /// </summary>
        protected bool IsItemOfType(object content, Type expectedType)
        {
            if (content == null)
                return false;

            if (expectedType.IsAssignableFrom(content.GetType()))
                return true;
            // When in design mode, the content will be of a different type, we only really need to know if it's an instance of the same class
            if (DesignerProperties.IsInDesignTool && content.GetType().Name == expectedType.Name)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses a new template on every call. The assembly simple name is the text before the
        /// first comma of the full name, so "Name, Version=..., Culture=..." yields "Name". It is
        /// combined with the view's namespace into a clr-namespace prefix, and the view's ViewModel
        /// is bound to the item.
        /// </summary>
        protected DataTemplate GetDataTemplate(Type viewType)
        {
            string assemblyName = viewType.Assembly.FullName.Split(',')[0];
            return (DataTemplate)XamlReader.Load(@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                                xmlns:SharedItemViews=""clr-namespace:" + viewType.Namespace + ";assembly=" + assemblyName + @""">
                    <SharedItemViews:" + viewType.Name + @" ViewModel=""{Binding}"" />
                </DataTemplate>");
        }


        /// <summary>
        /// Focus is forwarded only when the selector itself holds focus and it has a Control
        /// descendant, so focus already inside a child is left alone.
        /// </summary>
        private void VideoDataTemplateSelector_GotFocus(object sender, RoutedEventArgs e)
        {
            Control childControl = VisualTreeQueryHelper.FindFirstChild<Control>(this);
            if (childControl != null && FocusManager.GetFocusedElement() == this)
            {
                GamePadFocusManager.FocusOn(childControl);
            }
        }

        #endregion

    }

}
