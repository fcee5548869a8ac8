/*
 * Shows an element for a null or empty bound string and collapses it otherwise; Invert swaps the
 * two, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Lornetro.Converters
{
  public sealed class IsNullOrEmptyToVisibilityConverter : IValueConverter
  {
    public bool Invert { get; set; }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A non-string value such as 42 becomes null here and so counts as empty.
      var s = value as string;
      var visible = string.IsNullOrEmpty(s);

      if (Invert)
      {
        visible = !visible;
      }

      return visible ? Visibility.Visible : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
