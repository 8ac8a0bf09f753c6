// Stand-in for the SciChart charting library (v4 SciChart.* namespaces): data series that hold
// their points, ranges, axes, label providers and renderable series, without any rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SciChart.Data.Model
{
    public interface IRange
    {
        IComparable Min { get; }
        IComparable Max { get; }
        IRange GrowBy(double minFraction, double maxFraction);
    }

    public class DoubleRange : IRange
    {
        public DoubleRange(double min, double max) { Min = min; Max = max; }

        public double Min { get; set; }
        public double Max { get; set; }
        IComparable IRange.Min => Min;
        IComparable IRange.Max => Max;

        /// <summary>Returns a new range widened on each side by a fraction of its width.</summary>
        public IRange GrowBy(double minFraction, double maxFraction)
        {
            double diff = Max - Min;
            return new DoubleRange(Min - diff * minFraction, Max + diff * maxFraction);
        }

        public override bool Equals(object obj) => obj is DoubleRange r && r.Min == Min && r.Max == Max;
        public override int GetHashCode() => Min.GetHashCode() ^ Max.GetHashCode();
    }

    /// <summary>Column of double values that backs a double data series.</summary>
    public class DoubleValues : List<double>
    {
    }
}

namespace SciChart.Data.Numerics
{
    /// <summary>How a series thins its points before drawing; stored only, as nothing is drawn.</summary>
    public enum ResamplingMode
    {
        None
    }
}

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries
    {
        int Count { get; }
        int? FifoCapacity { get; set; }
        void Clear();
        void InvalidateParentSurface();
    }

    public interface IXyDataSeries<TX, TY> : IDataSeries
        where TX : IComparable where TY : IComparable
    {
        IList<TX> XValues { get; }
        IList<TY> YValues { get; }
        void Append(TX x, TY y);
        void InsertRange(int startIndex, IEnumerable<TX> x, IEnumerable<TY> y);
    }

    public class XyDataSeries<TX, TY> : IXyDataSeries<TX, TY>
        where TX : IComparable where TY : IComparable
    {
        readonly IList<TX> xValues = NewColumn<TX>();
        readonly IList<TY> yValues = NewColumn<TY>();

        public IList<TX> XValues => xValues;
        public IList<TY> YValues => yValues;
        public int Count => xValues.Count;

        /// <summary>When set, appending beyond this many points drops the oldest ones.</summary>
        public int? FifoCapacity { get; set; }

        /// <summary>Counts redraw requests; there is no surface to redraw.</summary>
        public int InvalidateCount { get; private set; }

        public void Append(TX x, TY y)
        {
            xValues.Add(x);
            yValues.Add(y);
            while (FifoCapacity.HasValue && xValues.Count > FifoCapacity.Value)
            {
                xValues.RemoveAt(0);
                yValues.RemoveAt(0);
            }
        }

        public void InsertRange(int startIndex, IEnumerable<TX> x, IEnumerable<TY> y)
        {
            TX[] xs = x.ToArray();
            TY[] ys = y.ToArray();
            if (xs.Length != ys.Length)
            {
                throw new InvalidOperationException("X and Y counts differ.");
            }

            for (int i = 0; i < xs.Length; i++)
            {
                xValues.Insert(startIndex + i, xs[i]);
                yValues.Insert(startIndex + i, ys[i]);
            }
        }

        public void Clear()
        {
            xValues.Clear();
            yValues.Clear();
        }

        public void InvalidateParentSurface() => InvalidateCount++;

        static IList<T> NewColumn<T>() =>
            typeof(T) == typeof(double) ? (IList<T>)(object)new SciChart.Data.Model.DoubleValues() : new List<T>();
    }
}
