using System.Windows;
using System.Windows.Controls;

namespace Lornetro.Behaviors
{
    public class ControlBehaviors
    {
        /// <summary>
        /// Identifies the AutoFocus dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoFocusProperty =
            DependencyProperty.RegisterAttached(
                "AutoFocus",
                typeof(bool),
                typeof(ControlBehaviors),
                new PropertyMetadata(false, OnAutoFocusChanged));

        /// <summary>
        /// Gets the value of the AutoFocus attached property for the specified element.
        /// </summary>
        /// <param name="element">Element from which the property value is read.</param>
        /// <returns>
        /// The AutoFocus property value for the element.
        /// </returns>
        public static bool GetAutoFocus(UIElement element)
        {
            return (bool)element.GetValue(AutoFocusProperty);
        }

        /// <summary>
        /// Sets the value of the AutoFocus attached property for the specified element.
        /// </summary>
        /// <param name="element">Element to which the property value is written.</param>
        /// <param name="value">Sets value of AutoFocus.</param>
        public static void SetAutoFocus(UIElement element, bool value)
        {
            element.SetValue(AutoFocusProperty, value);
        }

        /// <summary>
        /// Changes the value of the AutoFocus attached property.
        /// </summary>
        /// <param name="d">The object on which the property has been changed.</param>
        /// <param name="e">
        /// Provides information about the change.
        /// </param>
        private static void OnAutoFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only Controls can take focus; on other elements the property has no effect.
            var control = d as Control;
            if (control == null)
            {
                return;
            }

            var autoFocus = (bool)e.NewValue;
            if (autoFocus)
            {
                // Each true assignment adds a handler; setting false removes one.
                control.Loaded += OnLoaded;
            }
            else
            {
                control.Loaded -= OnLoaded;
            }
        }

        /// <summary>
        /// Triggers when the control has loaded.
        /// </summary>
        /// <param name="sender">Control that triggered the event.</param>
        /// <param name="e">RoutedEventArgs.</param>
        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            var control = sender as Control;
            // Focus runs on every Loaded, so a control reloaded after navigating back is focused
            // again.
            control.Focus();
        }
    }
}
