/*
 * Turns a PropertyChangedStatus into the WPF brush that colors a bound field: light green for a
 * valid change, red for an invalid value, white otherwise.
 */
using Dorvodor.Hds.Plugin.Cydanor.Entities;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Dorvodor.Hds.Plugin.Cydanor.Converters
{
    public class PropertyChangedStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if value is null or any other type.
            PropertyChangedStatus status = (PropertyChangedStatus)value;
            switch (status)
            {
                case PropertyChangedStatus.ChangedValid:
                    return Brushes.LightGreen;
                case PropertyChangedStatus.Invalid:
                    return Brushes.Red;
                // Unchanged and any undefined number both fall through to white.
                case PropertyChangedStatus.Unchanged:
                default:
                    return Brushes.White;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings using this converter must be one-way, since converting back throws.
            throw new NotImplementedException();
        }
    }
}
