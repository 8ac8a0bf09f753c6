using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dorvodor.Hds.Shell.Converters
{
	/// <summary>
	/// Shows the indicator's default value (values[1]) only while it differs from the value (values[0]).
	/// </summary>
	public partial class StatusIndicatorsAdditionalDefaultValueVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			return values[0] as string != values[1] as string ? Visibility.Visible : Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
