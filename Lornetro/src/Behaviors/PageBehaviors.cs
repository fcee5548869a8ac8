using System.Windows;
using System.Windows.Controls;

namespace Lornetro.Behaviors
{
    /// <summary>
    /// Provides page behaviors.
    /// </summary>
    public static class PageBehaviors
    {
        /// <summary>
        /// Identifies the Navigator dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigatorProperty = 
            DependencyProperty.RegisterAttached(
                "Navigator",
                typeof(INavigable),
                typeof(PageBehaviors),
                // Property metadata
                new PropertyMetadata(OnNavigatorChanged)
                );

        /// <summary>
        /// Gets the value of the Navigator attached property to the specified object.
        /// </summary>
        /// <param name="d">
        /// The object to which the property value is written.
        /// </param>
        /// <returns>
        /// The value of the Navigator attached property to the specified object.
        /// </returns>
        public static INavigable GetNavigator(DependencyObject d)
        {
            return d.GetValue(NavigatorProperty) as INavigable;
        }

        /// <summary>
        /// Sets the value of the Navigator attached property to the specified object.
        /// </summary>
        /// <param name="d">The object to which to write the property value.</param>
        /// <param name="value">The property value.</param>
        public static void SetNavigator(DependencyObject d, INavigable value)
        {
            d.SetValue(NavigatorProperty, value);
        }

        /// <summary>
        /// NavigatorProperty property changed handler.
        /// </summary>
        /// <param name="d">Page that changed its Navigator.</param>
        /// <param name="e">DependencyPropertyChangedEventArgs.</param>
        private static void OnNavigatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Throws InvalidCastException if the property is attached to anything other than a
            // Page.
            var page = (Page)d;
            // The page's NavigationService is not available until it is loaded, so assignment
            // waits for Loaded. Each change of the property adds another handler; they all do the
            // same assignment.
            page.Loaded += OnPageLoaded;
        }

        private static void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            var page = (Page)sender;
            // The value is read again at load time, so a Navigator replaced before Loaded still
            // receives the service, and a cleared one receives nothing.
            var navigator = GetNavigator(page);
            if (navigator != null)
            {
                navigator.NavigationService = page.NavigationService;
            }
        }
    }
}
