/*
 * Looks up a resource by key, first in the application's resources, then in the root visual's own
 * resources, and last as a named element in the root's name scope.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Lornetro.Core
{
    public static class ResourceHelper
    {
        [DebuggerNonUserCode]
        public static object FindResource(string name)
        {
            if (Application.Current.Resources.Contains(name))
            {
                return Application.Current.Resources[name];
            }
            
            // root is null when RootVisual is unset or is not a FrameworkElement, and the overload
            // below reads its Resources.
            var root = Application.Current.RootVisual as FrameworkElement;
            return FindResource(root, name);
        }
        [DebuggerNonUserCode]
        public static T FindResource<T>(string name) where T : class
        {
            // Gives null both when nothing is found and when the found object is not a T.
            return FindResource(name) as T;
        }

        [DebuggerNonUserCode]
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1", Justification = "Private method")]
        internal static object FindResource(FrameworkElement element, string name)
        {
            if (element.Resources.Contains(name))
            {
                return element.Resources[name];
            }

            // FindName searches the element's name scope, so the key can also match an x:Name.
            return element.FindName(name);
        }
    }
}
