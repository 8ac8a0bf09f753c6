using System;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// What the connection knows of the vehicle: its VIN, the active VIN decode and the state of the last request.
    /// </summary>
    public class Communications
    {
        private ConnectStatusCode badRequestState = ConnectStatusCode.OK;

        public event EventHandler BadRequestChanged;

        public string Vin { get; set; }

        public string VehicleHistoryDisconnectedVin { get; set; }

        public bool HasInvalidVIN { get; set; }

        public VinDecodeResult ActiveVinDecodeResult { get; set; }

        public ConnectionNeedsVin ConnectionMadeState { get; set; }

        public ConnectStatusCode BadRequestState
        {
            get => badRequestState;
            set
            {
                badRequestState = value;
                BadRequestChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class VinDecodeResult
    {
        public VinDecodeResult(string vin, VehicleConfiguration[] vehicleConfigurations)
        {
            Vin = vin;
            VehicleConfigurations = vehicleConfigurations;
        }

        public string Vin { get; }

        public VehicleConfiguration[] VehicleConfigurations { get; }
    }

    public enum ConnectStatusCode
    {
        OK,
        NotReady,
        Disconnected
    }

    public enum ConnectionNeedsVin
    {
        None,
        AttemptedInitial
    }
}
