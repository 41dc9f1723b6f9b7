/*
 * Extension helpers that search the visual tree through VisualTreeHelper and name scopes.
 * FindFirstChild searches downward, and FindNameFromParent, FindParentOfType and ClimbVisualTree
 * walk upward from an element to its ancestors. Each search stops at the first match or at the
 * tree root, where it returns null or ends.
 */
namespace MIVEVEX.Xbox.Common.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public static partial class VisualTreeQueryHelper
    {
        #region Children

        /// <summary>
        /// Finds the first child of type T that's contained within this object
        /// </summary>
        /// <typeparam name="T">the type the child must be</typeparam>
        /// <param name="control">the control to fetch the child from</param>
        /// <returns>the child control</returns>
        public static T FindFirstChild<T>(this DependencyObject control) where T : DependencyObject
        {
            // The control itself is never tested. Its direct children are checked first, then each
            // child's subtree is searched depth-first in order. Example: with children Border
            // (holding a TextBlock) and TextBlock, the direct TextBlock is returned.
            int childCount = VisualTreeHelper.GetChildrenCount(control);
            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(control, i);
                if (child is T typedChild)
                {
                    return typedChild;
                }
            }

            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(control, i);
                T childResult = FindFirstChild<T>(child);
                if (childResult != null)
                {
                    return childResult;
                }
            }

            return default(T);
        }

        public static Control FindName(this FrameworkElement elementToFindFrom, string controlName)
        {
            // Yields null when the found object is not a Control.
            return elementToFindFrom.FindName(controlName) as Control;
        }

        public static FrameworkElement FindNameFromParent(this UIElement elementToFindNameInItsParent, string nameOfControl)
        {
            // A null or empty name returns null before any lookup.
            if (string.IsNullOrEmpty(nameOfControl))
            {
                return null;
            }

            Control targetControl = elementToFindNameInItsParent as Control;

            if (targetControl != null && targetControl.FindName(nameOfControl) != null)
            {
                // The direct cast throws if the found object is not a FrameworkElement, unlike the
                // parent step below, which yields null.
                return (FrameworkElement)targetControl.FindName(nameOfControl);
            }

            // Reaching the root, or a parent that is not a FrameworkElement, ends the search with
            // null.
            if (!(VisualTreeHelper.GetParent(elementToFindNameInItsParent) is FrameworkElement))
            {
                return null;
            }

            FrameworkElement parentElement = VisualTreeHelper.GetParent(elementToFindNameInItsParent) as FrameworkElement;

            if (parentElement.FindName(nameOfControl) != null)
            {
                return parentElement.FindName(nameOfControl) as FrameworkElement;
            }

            // Each call climbs one level, so recursion depth grows with the element's distance
            // from the root.
            return parentElement.FindNameFromParent(nameOfControl);
        }

        #endregion

        #region Parents

        /// <summary>
        /// The element itself counts as a match before its ancestors are tried; null comes back
        /// when the root is passed without a match.
        /// </summary>
        public static T FindParentOfType<T>(DependencyObject element) where T : DependencyObject
        {
            if (element is T parentObject)
            {
                return parentObject;
            }

            DependencyObject parent = VisualTreeHelper.GetParent(element);
            if (parent == null)
            {
                return default(T);
            }

            return FindParentOfType<T>(parent);
        }

        #endregion

        public static IEnumerable<T> FindChildrenOfType<T>(DependencyObject parent) where T : DependencyObject
        {
            var children = new List<T>();
            FindChildrenOfTypeImpl(parent, children);
            return children;
        }

        public static void ClimbVisualTree(this DependencyObject element, Func<DependencyObject, bool> shouldContinue)
        {
            // The callback sees the element first, then each ancestor in turn, until it returns
            // false or the root is passed; a null element makes no calls.
            while (element != null)
            {
                var shouldKeepClimbing = shouldContinue(element);
                if (!shouldKeepClimbing)
                {
                    break;
                }

                element = VisualTreeHelper.GetParent(element);
            }
        }
    }
}
