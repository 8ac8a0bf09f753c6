/*
 * Test outcome holding test and result descriptions set by the constructor, plus an optional
 * recording and report.
 */
namespace Dorvodor.VehicleHistory.Data
{
    public class VehicleHistoryTestResult
    {
        public VehicleHistoryTestResult(string testDescription, string resultDescription)
        {
            this.TestDescription = testDescription;
            this.ResultDescription = resultDescription;
        }

        public string TestDescription { get; set; }

        public string ResultDescription { get; set; }

        /// <summary>
        /// Recording and Report are not set by the constructor and stay null until assigned.
        /// </summary>
        public VehicleHistoryRecording Recording { get; set; }

        public VehicleHistoryReport Report { get; set; }
    }
}
