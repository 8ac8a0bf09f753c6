namespace Dorvodor.Hds.Shell.ViewModel
{
    /// <summary>
    /// Holds the page view models that are shared rather than built anew on each read.
    /// </summary>
    public static class PageController
    {
        private static CalibrationsViewModel calibrationsViewModel;

        /// <summary>
        /// The one calibrations page, so pending calibration edits survive leaving the page.
        /// </summary>
        public static CalibrationsViewModel CalibrationsViewModel => calibrationsViewModel ?? (calibrationsViewModel = new CalibrationsViewModel());
    }
}
