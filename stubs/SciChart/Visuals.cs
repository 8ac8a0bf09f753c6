// Stand-in for the SciChart charting library (v4 SciChart.* namespaces): axes, label providers
// and renderable series as plain objects holding their settings; nothing is drawn.
using System;
using System.Globalization;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes.LabelProviders;
using SciChart.Data.Model;

namespace SciChart.Charting.Visuals.Axes.LabelProviders
{
    public interface ILabelProvider
    {
        string FormatLabel(IComparable dataValue);
        string FormatCursorLabel(IComparable dataValue);
    }

    public class NumericLabelProvider : ILabelProvider
    {
        public virtual string FormatLabel(IComparable dataValue) =>
            Convert.ToDouble(dataValue, CultureInfo.CurrentCulture).ToString(CultureInfo.CurrentCulture);

        public virtual string FormatCursorLabel(IComparable dataValue) => FormatLabel(dataValue);
    }
}

namespace SciChart.Charting.Visuals.Axes
{
    public enum AutoRange
    {
        Once,
        Always,
        Never
    }

    public interface IAxis
    {
        IRange VisibleRange { get; set; }
        ILabelProvider LabelProvider { get; set; }
        object AxisTitle { get; set; }
        bool DrawMinorGridLines { get; set; }
        AutoRange AutoRange { get; set; }
    }

    public class NumericAxis : IAxis
    {
        public IRange VisibleRange { get; set; }
        public ILabelProvider LabelProvider { get; set; } = new NumericLabelProvider();
        public object AxisTitle { get; set; }
        public bool DrawMinorGridLines { get; set; } = true;
        public AutoRange AutoRange { get; set; } = AutoRange.Once;
    }
}

namespace SciChart.Charting.Visuals.RenderableSeries
{
    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }
        Color Stroke { get; set; }
        int StrokeThickness { get; set; }
    }

    public class FastLineRenderableSeries : IRenderableSeries
    {
        public IDataSeries DataSeries { get; set; }
        public Color Stroke { get; set; }
        public int StrokeThickness { get; set; } = 1;
        public bool AntiAliasing { get; set; }
        public SciChart.Data.Numerics.ResamplingMode ResamplingMode { get; set; }
    }
}
