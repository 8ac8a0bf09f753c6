/*
 * Holds one described data point in both English and metric form, each as a value string with its
 * unit string, leaving any numeric parsing to the reader.
 */
namespace Dorvodor.Hds.Shell.VehicleHistorySync.Cloud
{
    public class LifeTripDataPointDto
    {
        private string description;
        private string englishValue;
        private string englishUnits;
        private string metricValue;
        private string metricUnits;

        public string Description { get; set; }
        public string EnglishValue { get; set; }
        public string EnglishUnits { get; set; }
        public string MetricValue { get; set; }
        public string MetricUnits { get; set; }
    }
}
