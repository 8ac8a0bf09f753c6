/*
 * Pairs a datapoint's long description with its value formatted with unit.
 */
namespace Dorvodor.Hds.Shell.Entities
{
    public class ReportXvdsModuleInfoDatapoint
    {
        public string LongDescription { get; set; }
        public string ValueWithUnit { get; set; }
    }
}
