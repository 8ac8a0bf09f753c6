/*
 * Holder class with one static ItemsControlParentSurfaceProperty DependencyProperty field.
 */
using System.Windows;
using System.Windows.Controls;
using SciChart.Charting.Visuals;

namespace Dorvodor.Hds.Shell.Helper
{
	public class SciChartOverviewExtensions
	{
		public static readonly DependencyProperty ItemsControlParentSurfaceProperty;
	}
}
