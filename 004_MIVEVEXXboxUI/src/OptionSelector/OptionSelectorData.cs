/*
 * Plain data holder for an option selector: the option strings, a title, and a callback that takes
 * a single string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common;

namespace MIVEVEX.Xbox.UI.OptionSelector
{
    public class OptionSelectorData
    {
        #region Public Properties
        public System.Collections.Generic.IList<string> Options { get; set; }
        public string Title { get; set; }
        public System.Action<string> NotificationCallback { get; set; }
        #endregion
    }
}
