// Stand-in for the SciChart charting library v3 (Abt.Controls.SciChart.* namespaces): the v3
// names over the same plain v4 stand-in types, with the v3 SeriesColor name for the stroke.
using System;
using System.Windows.Media;

namespace Abt.Controls.SciChart
{
    public class DoubleRange : global::SciChart.Data.Model.DoubleRange
    {
        public DoubleRange(double min, double max) : base(min, max) { }
    }

    public interface IChartSeriesViewModel
    {
        Model.DataSeries.IDataSeries DataSeries { get; set; }
        Visuals.RenderableSeries.IRenderableSeries RenderSeries { get; set; }
    }
}

namespace Abt.Controls.SciChart.Model.DataSeries
{
    public interface IDataSeries : global::SciChart.Charting.Model.DataSeries.IDataSeries
    {
    }

    public interface IXyDataSeries<TX, TY> : IDataSeries, global::SciChart.Charting.Model.DataSeries.IXyDataSeries<TX, TY>
        where TX : IComparable where TY : IComparable
    {
    }

    public class XyDataSeries<TX, TY> : global::SciChart.Charting.Model.DataSeries.XyDataSeries<TX, TY>, IXyDataSeries<TX, TY>
        where TX : IComparable where TY : IComparable
    {
    }
}

namespace Abt.Controls.SciChart.Visuals.Axes
{
    public interface ILabelProvider : global::SciChart.Charting.Visuals.Axes.LabelProviders.ILabelProvider
    {
    }

    public class NumericLabelProvider : global::SciChart.Charting.Visuals.Axes.LabelProviders.NumericLabelProvider, ILabelProvider
    {
    }

    public interface IAxis : global::SciChart.Charting.Visuals.Axes.IAxis
    {
    }

    public class NumericAxis : global::SciChart.Charting.Visuals.Axes.NumericAxis, IAxis
    {
    }
}

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    public interface IRenderableSeries : global::SciChart.Charting.Visuals.RenderableSeries.IRenderableSeries
    {
    }

    public class FastLineRenderableSeries : global::SciChart.Charting.Visuals.RenderableSeries.FastLineRenderableSeries, IRenderableSeries
    {
        public Color SeriesColor
        {
            get => Stroke;
            set => Stroke = value;
        }
    }
}
