/*
 * Kinds of history entry; the numbers are explicit, so reordering members keeps each value, and
 * received faults split into active and plain.
 */
namespace Dorvodor.VehicleHistory.Data
{
    public enum VehicleHistoryEntryType
    {
        LogNote = 0,
        DetectedComponents = 1,
        ScannedComponents = 2,
        ClearFaults = 3,
        ReceivedActiveFault = 4,
        ReceivedFault = 5,
        FullReport = 6,
        StopRecording = 7,
        StartRecording = 8,
        LifeTripData = 9,
        TestResult = 10,
        ChangeParameter = 11
    };
}
