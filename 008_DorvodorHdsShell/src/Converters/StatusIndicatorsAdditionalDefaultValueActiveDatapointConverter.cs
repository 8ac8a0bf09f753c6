using System;
using System.Globalization;
using System.Windows.Data;

namespace Dorvodor.Hds.Shell.Converters
{
	/// <summary>
	/// True when the indicator's value (values[0]) is known and differs from its default value (values[1]).
	/// </summary>
	public partial class StatusIndicatorsAdditionalDefaultValueActiveDatapointConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var value = values[0] as string;
			return !string.IsNullOrEmpty(value) && value != values[1] as string;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
