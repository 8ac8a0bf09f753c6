/*
 * Holds a snapshot of the same three values that the power notification event carries: a power
 * source, a battery status and a charge percentage. It is a plain object not tied to an event, and
 * nothing can change its values after construction.
 */
namespace Dorvodor.Xvds
{
    public class PowerState
    {
        private PowerSource _PowerSource;

        private BatteryStatus _BatteryStatus;

        private int _BatteryChargePercent;

        public PowerState(PowerSource powerSource, BatteryStatus batteryStatus, int batteryChargePercent)
        {
            this._PowerSource = powerSource;
            this._BatteryStatus = batteryStatus;
            this._BatteryChargePercent = batteryChargePercent;
        }

        public PowerSource PowerSource
        {
            get
            {
                return this._PowerSource;
            }
        }

        public BatteryStatus BatteryStatus
        {
            get
            {
                return this._BatteryStatus;
            }
        }

        /// <summary>
        /// Returned exactly as given to the constructor; no clamping to a percentage range happens
        /// here.
        /// </summary>
        public int BatteryChargePercent
        {
            get
            {
                return this._BatteryChargePercent;
            }
        }
    }
}
