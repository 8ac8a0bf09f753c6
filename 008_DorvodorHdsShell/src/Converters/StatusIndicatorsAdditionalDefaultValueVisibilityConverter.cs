using System.Windows;
using System.Windows.Data;

namespace Dorvodor.Hds.Shell.Converters
{
	public partial class StatusIndicatorsAdditionalDefaultValueVisibilityConverter : IMultiValueConverter
	{
	}
}
