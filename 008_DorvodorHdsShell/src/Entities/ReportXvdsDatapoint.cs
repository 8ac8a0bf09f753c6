/*
 * One report row: a display description and a value text that already carries its unit.
 * ReportXvdsModule sets both when it copies XVDS datapoints.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
    public class ReportXvdsDatapoint
    {
        private readonly IXvdsDatapoint ixvdsDatapoint;
        private string description;
        private string valueWithUnit;

        public IXvdsDatapoint Datapoint { get { return this.ixvdsDatapoint; } }
        public string Description { get { return this.description; } set { this.description = value; } }
        public string ValueWithUnit { get { return this.valueWithUnit; } set { this.valueWithUnit = value; } }
    }
}
