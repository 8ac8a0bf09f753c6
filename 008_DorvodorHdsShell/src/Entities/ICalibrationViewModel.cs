using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// Interface for a view model that allows calibration info to be sent to the system.
    /// </summary>
    internal interface ICalibrationViewModel
    {
        /// <summary>
        /// Gets or sets the module that the calibration is displayed for.
        /// </summary>
        IXvdsModule Module { get; set; }

        /// <summary>
        /// Allows the specified command data response to be parsed.
        /// </summary>
        /// <param name="message">The response to parse.</param>
        void ParseMessage(string message);
    }
}
