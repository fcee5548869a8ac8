// Stand-in for the phone's page navigation: the frame creates the page whose XAML lies at the
// uri's path, keeps the pages left on its back stack and calls the pages' navigation methods in
// the phone's order. Not the phone's code; a plain replacement so the app runs off the phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back,
        Forward,
        Refresh,
        Reset
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }
        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; internal set; }
    }

    public class NavigatingCancelEventArgs : EventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
    }

    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool CanGoBack
        {
            get { return frame.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }

        public void RemoveBackEntry()
        {
            frame.RemoveBackEntry();
        }
    }
}

namespace System.Windows.Controls
{
    public class Page : UserControl
    {
        internal Uri Uri;

        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }

        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }

        internal void Arrive(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void Leave(Uri uri, NavigationMode mode, object content)
        {
            // Leaving cannot be cancelled here, since these args have no Cancel as the phone's do,
            // so OnNavigatedFrom always follows OnNavigatingFrom.
            OnNavigatingFrom(new NavigatingCancelEventArgs(uri, mode));
            OnNavigatedFrom(new NavigationEventArgs(content, uri) { NavigationMode = mode });
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public Microsoft.Phone.Shell.IApplicationBar ApplicationBar { get; set; }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        readonly Stack<Page> backStack = new Stack<Page>();
        readonly NavigationService service;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            Current = this;
        }

        /// <summary>The app's frame, which the phone navigates.</summary>
        internal static PhoneApplicationFrame Current { get; private set; }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        public bool Navigate(Uri source)
        {
            var parts = source.OriginalString.Split('?');
            var type = PageType(parts[0]);
            if (type == null)
            {
                if (NavigationFailed != null)
                    NavigationFailed(this, new NavigationFailedEventArgs(source, new InvalidOperationException("No XAML at " + parts[0])));
                return false;
            }
            var query = parts.Length < 2 ? new string[0] : parts[1].Split('&', StringSplitOptions.RemoveEmptyEntries);
            // Navigation runs synchronously here: the old page is left and the new one is shown
            // before Navigate returns, whereas the phone navigates asynchronously.
            var page = (Page)Activator.CreateInstance(type);
            page.Uri = source;
            page.NavigationContext = new NavigationContext(query.Select(p => p.Split('=')).ToDictionary(
                p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : ""));
            Leave(source, NavigationMode.New, page);
            Show(page, NavigationMode.New);
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
                throw new InvalidOperationException("There is no page to go back to.");
            var page = backStack.Pop();
            Leave(page.Uri, NavigationMode.Back, page);
            Show(page, NavigationMode.Back);
        }

        public void RemoveBackEntry()
        {
            if (CanGoBack)
                backStack.Pop();
        }

        /// <summary>The current page is left for another app (a chooser) or a page; kept when a new page comes.</summary>
        internal void Leave(Uri uri, NavigationMode mode, object content)
        {
            var old = Content as Page;
            if (old == null)
                return;
            old.Leave(uri, mode, content);
            if (mode == NavigationMode.New && content is Page)
                backStack.Push(old);
        }

        internal void Show(Page page, NavigationMode mode)
        {
            page.NavigationService = service;
            Content = page;
            var e = new NavigationEventArgs(page, page.Uri) { NavigationMode = mode };
            if (Navigated != null)
                Navigated(this, e);
            page.Arrive(e);
            page.RaiseLoaded();
        }

        static Type PageType(string path)
        {
            var assembly = Application.Current.GetType().Assembly;
            using (var stream = assembly.GetManifestResourceStream(path.TrimStart('/')))
            {
                var name = stream == null ? null : (string)XElement.Load(stream).Attribute(XamlLoader.X + "Class");
                return name == null ? null : assembly.GetType(name);
            }
        }
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }
}
