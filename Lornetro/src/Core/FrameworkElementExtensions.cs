/*
 * Walks up the visual tree from a FrameworkElement, yielding each parent in turn but not the
 * element itself.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Lornetro.Core
{
    public static class FrameworkElementExtensions
    {
        public static FrameworkElement GetVisualParent(this FrameworkElement element)
        {
            return VisualTreeHelper.GetParent(element) as FrameworkElement;
        }

        public static IEnumerable<FrameworkElement> GetVisualAncestors(this FrameworkElement element)
        {
            FrameworkElement parent = element.GetVisualParent();
            // The walk ends at the root or at the first parent that is not a FrameworkElement,
            // since the as-cast then gives null.
            while (parent != null)
            {
                yield return parent;

                parent = parent.GetVisualParent();
            }
        }
    }
}
