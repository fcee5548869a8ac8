using System.Windows;
using System.Windows.Media;

namespace Lornetro.Core
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Traverses the element tree to find the parent object of a specified type.
        /// </summary>
        /// <typeparam name="T">Specifies the type of element to find.</typeparam>
        /// <param name="reference">Specifies the element to begin the search with.</param>
        /// <returns>Returns the specified object if found; otherwise, <b>null</b>.</returns>
        public static T FindVisualParent<T>(this DependencyObject reference)
            where T : DependencyObject
        {
            while (reference != null && !(reference is T)) reference = VisualTreeHelper.GetParent(reference);

            // Returns the starting object itself if it already is a T; null when no ancestor
            // matches.
            return (T)reference;
        }

        /// <summary>
        /// Traverses the element tree to find a child object of the specified type.
        /// </summary>
        /// <typeparam name="T">Specifies the type of element to find.</typeparam>
        /// <param name="reference">Specifies the element to begin the search with.</param>
        /// <returns>Returns the specified object if found; otherwise, <b>null</b>.</returns>
        public static T FindVisualChild<T>(this DependencyObject reference)
            where T : DependencyObject
        {
            if (reference == null) return default(T);

            // Depth-first search: each child's subtree is searched fully before its next sibling.
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(reference); i++)
            {
                var child = VisualTreeHelper.GetChild(reference, i);
                // The null check is redundant with the is test; a null child still reaches the
                // recursive call, which returns default.
                if (child != null && child is T) return (T)child;

                var visualChild = child.FindVisualChild<T>();
                if (visualChild != null) return visualChild;
            }

            return default(T);
        }
    }
}
