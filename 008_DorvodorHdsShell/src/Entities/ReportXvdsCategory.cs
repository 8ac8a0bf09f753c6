/*
 * Groups report datapoint rows. ReportXvdsModule fills Datapoints through an object initializer
 * and sums their counts in DataCount.
 */
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
    public class ReportXvdsCategory
    {
        private string name;
        private IList<ReportXvdsDatapoint> datapoints;

        public string Name { get { return this.name; } private set { this.name = value; } }
        public IList<ReportXvdsDatapoint> Datapoints { get { return this.datapoints; } set { this.datapoints = value; } }
    }
}
