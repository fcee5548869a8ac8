using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Markup;

namespace Lornetro.Converters
{
    /// <summary>
    /// Provides a composing converter object that can be used to process data bindings.
    /// </summary>
    [ContentProperty("Converters")]
    public class ComposingConverter : IValueConverter
    {
        /// <summary>
        /// Initializes a new instance of the ComposingConverter class.
        /// </summary>
        public ComposingConverter()
        {
            // Filled from XAML through the ContentProperty, in pipeline order.
            Converters = new List<IValueConverter>();
        }

        /// <summary>
        /// Gets list of value converters.
        /// </summary>
        public List<IValueConverter> Converters { get; private set; }

        /// <summary>
        /// Modifies the source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">
        /// The source data being passed to the target.
        /// </param>
        /// <param name="targetType">
        /// The type of the target property, as a <see cref="System.Type"/>.
        /// </param>
        /// <param name="parameter">
        /// An optional parameter to be used in the converter logic.
        /// </param>
        /// <param name="culture">
        /// The culture of the conversion.
        /// </param>
        /// <returns>
        /// The value to be passed to the target dependency property.
        /// </returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            for (int i = 0; i < Converters.Count; i++)
            {
                // Each converter receives the previous output. The same targetType and parameter
                // are passed to every step, so intermediate converters must tolerate the final
                // target type.
                value = Converters[i].Convert(value, targetType, parameter, culture);
            }

            return value;
        }

        /// <summary>
        /// Modifies the target data before passing it to the source object.  This method is called only in TwoWay bindings.
        /// </summary>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetType">The type of the source.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the converstion.</param>
        /// <returns>The value to be passed to the source object.</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Runs the converters in reverse, so a chain A then B on Convert undoes B first, then
            // A.
            for (int i = Converters.Count - 1; i >= 0; i--)
            {
                value = Converters[i].ConvertBack(value, targetType, parameter, culture);
            }

            return value;
        }
    }
}
