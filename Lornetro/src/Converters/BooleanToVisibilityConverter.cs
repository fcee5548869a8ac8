/*
 * Maps a boolean binding value to Visible or Collapsed, optionally inverted, and maps a Visibility
 * back to a boolean.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Lornetro.Converters
{
  public sealed class BooleanToVisibilityConverter : IValueConverter
  {
    public bool Invert { get; set; }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Null or any non-boolean value counts as false, so it yields Collapsed, or Visible when
      // Invert is true.
      bool visible = false;

      if (value is Boolean)
      {
        visible = (bool)value;
      }
      else if (value is Nullable<Boolean>)
      {
        Nullable<Boolean> nullableValue = (Nullable<Boolean>)value;
        visible = nullableValue.HasValue ? nullableValue.Value : false;
      }

      if (Invert)
        visible = !visible;

      return (visible ? Visibility.Visible : Visibility.Collapsed);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // The inverse of Convert: Visible maps back to true, or to false when inverted.
      return (value is Visibility && (Visibility)value == Visibility.Visible) != Invert;
    }
  }
}
