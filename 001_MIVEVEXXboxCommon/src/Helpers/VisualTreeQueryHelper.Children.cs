/*
 * Gathers every descendant of type T under a visual-tree node into one list the caller supplies,
 * recursing through VisualTreeHelper.
 */
namespace MIVEVEX.Xbox.Common.Helpers
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    public static partial class VisualTreeQueryHelper
    {
        /// <summary>
        /// Adds every descendant of type T, depth first.
        /// </summary>
        private static void FindChildrenOfTypeImpl<T>(DependencyObject parent, List<T> children) where T : DependencyObject
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // A match is added before its own children are searched, so a T nested inside
                // another T comes after its parent in the list.
                if (child is T typedChild)
                {
                    children.Add(typedChild);
                }

                FindChildrenOfTypeImpl(child, children);
            }
        }
    }
}
