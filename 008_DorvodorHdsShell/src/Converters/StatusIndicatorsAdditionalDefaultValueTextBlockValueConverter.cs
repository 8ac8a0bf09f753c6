using System;
using System.Globalization;
using System.Windows.Data;

namespace Dorvodor.Hds.Shell.Converters
{
	/// <summary>
	/// The indicator's value (values[0]), or its default value (values[1]) while no value has come.
	/// </summary>
	public partial class StatusIndicatorsAdditionalDefaultValueTextBlockValueConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var value = values[0] as string;
			return string.IsNullOrEmpty(value) ? values[1] as string : value;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
