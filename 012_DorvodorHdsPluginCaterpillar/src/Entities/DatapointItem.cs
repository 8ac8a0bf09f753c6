/*
 * Holds an observable X, Y and Range triple whose setters raise PropertyChanged only when a value
 * changes, so a bound view refreshes.
 */
using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Plugin.Caterpillar.Entities
{
    /// <summary>
    /// Datapoint item
    /// </summary>
    public class DatapointItem : ObservableObject
    {
        private double y;

        private double x;

        private double range;

        public double X
        {
            get { return this.x; }

            set
            {
                Set<double>("X", ref this.x, value);
            }
        }

        public double Y
        {
            get { return this.y; }

            set
            {
                Set<double>("Y", ref this.y, value);
            }
        }

        public double Range
        {
            get { return this.range; }

            set
            {
                Set<double>("Range", ref this.range, value);
            }
        }
    }
}
