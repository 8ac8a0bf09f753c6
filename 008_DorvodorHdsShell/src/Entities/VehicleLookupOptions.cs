using System;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// Object sent to menu view to indicate how to process the vin lookup request.
    /// </summary>
    public class VehicleLookupOptions
    {
        /// <summary>
        /// The callback gets a bool when preprocessing ends. It may be null.
        /// </summary>
        private Action<bool> callback;
        private bool showFaultLookup;
        private VehicleQualifyingOptions vehicleQualifyingOptions;
        /// <summary>
        /// This is set only when a VIN came from Vehicle History after a disconnect.
        /// </summary>
        private string vehicleHistoryDisconnectedVin;

        /// <summary>
        /// Function called when preprocessing has finished.
        /// </summary>
        public Action<bool> Callback { get { return this.callback; } set { this.callback = value; } }

        /// <summary>
        /// Gets or sets whether to bring up the fault lookup.
        /// </summary>
        public bool ShowFaultLookup { get { return this.showFaultLookup; } set { this.showFaultLookup = value; } }

        /// <summary>
        /// Gets or sets the qualifying options.
        /// </summary>
        public VehicleQualifyingOptions VehicleQualifyingOptions { get { return this.vehicleQualifyingOptions; } set { this.vehicleQualifyingOptions = value; } }

        /// <summary>
        /// Gets or sets the VIN obtained from Vehicle History
        /// after a disconnect error occured.
        /// </summary>
        public string VehicleHistoryDisconnectedVin { get { return this.vehicleHistoryDisconnectedVin; } set { this.vehicleHistoryDisconnectedVin = value; } }
    }
}
