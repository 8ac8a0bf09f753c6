/*
 * History entry wrapping a test result, with id and creation date copied from a base entry.
 */
namespace Dorvodor.VehicleHistory.Data.Entries
{
    public class VehicleHistoryTestResultEntry : VehicleHistoryEntry
    {
        public VehicleHistoryTestResultEntry(VehicleHistoryEntry entry) : base(entry) { }
        public VehicleHistoryTestResult TestResult { get; set; }
    }
}
