/*
 * Turns a bool injector flag into a brush for WPF binding. False gives a solid green, true gives
 * red, and null or any non-bool value gives gray.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Dorvodor.Hds.Plugin.Generic.Converters
{
    public class InjectorStateToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value != null) && (value is bool active))
            {
                if (!active)
                {
                    return new SolidColorBrush(new Color { A = 255, R = 22, G = 116, B = 50 });
                }
                else
                    return Brushes.Red;
            }
            else
                return Brushes.Gray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Brush brush)
            {
                // Compares against the Brushes.Red instance, so any other brush maps back to
                // false, including the green brush that Convert returns.
                return brush == Brushes.Red;
            }
            return false;
        }
    }
}
