using System.Windows.Data;

namespace Dorvodor.Hds.Shell.Converters
{
	public partial class StatusIndicatorsAdditionalDefaultValueTextBlockValueConverter : IMultiValueConverter
	{
	}
}
