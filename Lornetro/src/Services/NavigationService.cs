using System;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Lornetro.Services
{
    /// <summary>
    /// Provides some helper functionality for common navigation features.
    /// </summary>
    public static class NavigationService
    {
        /// <summary>
        /// Gets the <see cref="PhoneApplicationFrame"/>.
        /// </summary>
        public static PhoneApplicationFrame NavigationSource
        {
            // Null when the root visual is not yet set or not a PhoneApplicationFrame, in which
            // case the methods below throw NullReferenceException.
            get { return System.Windows.Application.Current.RootVisual as PhoneApplicationFrame; }
        }

        /// <summary>
        /// Begins navigation to the content specified by uri.
        /// </summary>
        /// <param name="source">
        /// A <see cref="Uri"/> that specifies the content to navigate to.
        /// </param>
        public static void Navigate(Uri source)
        {
            NavigationSource.Navigate(source);
        }

        /// <summary>
        /// Navigates back one entry in back navigation history.
        /// </summary>
        public static void GoBack()
        {
            // The frame throws if there is no back entry; callers should check CanGoBack first.
            NavigationSource.GoBack();
        }

        /// <summary>
        /// Removes the top entry from back navigation history.
        /// </summary>
        public static void RemoveBackEntry()
        {
            // Returns without effect on an empty back stack in the frame.
            NavigationSource.RemoveBackEntry();
        }
    }
}
