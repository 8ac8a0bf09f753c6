/*
 * One-way binding converter that passes values through unchanged except null. Null becomes
 * DependencyProperty.UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dorvodor.Hds.Plugin.MirabexAir.Converters
{
  /// <summary>
  /// Returns an unset value for a null object instead of passing the null on
  /// </summary>
  public class NullImageConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // With UnsetValue the binding falls back to the target's fallback or default value, so a
      // null is never assigned.
      if (value == null)
        return DependencyProperty.UnsetValue;

      return value;
    }

    /// <summary>
    /// Converts back.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="targetType">Type of the target.</param>
    /// <param name="parameter">The parameter.</param>
    /// <param name="culture">The culture.</param>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // DoNothing leaves the source untouched, so edits in the view never flow back.
      return Binding.DoNothing;
    }
  }
}
