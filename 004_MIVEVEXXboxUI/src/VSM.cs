/*
 * Attached StateName property that moves a control to the named visual state whenever the
 * property's value changes, so a binding can drive VisualStateManager.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MIVEVEX.Xbox.UI
{
    public static class VSM
    {
        public static readonly DependencyProperty StateNameProperty =
            DependencyProperty.RegisterAttached("StateName", typeof(string), typeof(VSM), new PropertyMetadata(OnStateNameChanged));

        public static void SetStateName(Control o, string value)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            o.SetValue(StateNameProperty, value);
        }

        public static string GetStateName(Control o)
        {
            if (o == null)
            {
                throw new ArgumentNullException("o");
            }

            return (string)o.GetValue(StateNameProperty);
        }

        /// <summary>
        /// Runs only when the value actually changes, so setting the same name twice does not
        /// replay the state; null or empty names, non-Control targets and the design tool are
        /// skipped, and the switch uses transitions.
        /// </summary>
        private static void OnStateNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as Control;
            var stateName = (string)e.NewValue;

            if (control != null && !string.IsNullOrEmpty(stateName) && !DesignerProperties.IsInDesignTool)
            {
                VisualStateManager.GoToState(control, stateName, true);
            }
        }
    }
}
