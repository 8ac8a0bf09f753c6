/*
 * NumericLabelProvider subclass that keeps a reference to one datapoint.
 */
using SciChart.Charting.Visuals.Axes.LabelProviders;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Helper
{
	public class LiveDataChannelLabelProvider : NumericLabelProvider
	{
		private IXvdsDatapoint datapoint;
	}
}
