namespace Dorvodor.Hds.Plugin.Torronix.Entities
{
    /// <summary>
    /// Torronix vgt test ids.
    /// </summary>
    public enum TorronixVgtTestId
    {
        /// <summary>
        /// Vgt function test.
        /// </summary>
        VgtFunctionTest = 1,

        /// <summary>
        /// Vgt calibration.
        /// </summary>
        VgtCalibration = 2,

        /// <summary>
        /// Vgt calibration uds.
        /// </summary>
        VgtCalibrationUds = 3,

        VgtCalibrationK2Uds = 4,

        VgtCalibrationLoadUds = 5
    }
}
