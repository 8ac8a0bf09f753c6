/*
 * Packages a power source, a battery status value and a battery charge percentage as event data.
 * All three are set once in the constructor and can only be read afterward.
 */
namespace Dorvodor.Xvds
{
    public class PowerNotificationReceivedEventArgs : System.EventArgs
    {
        private PowerSource _PowerSource;

        private BatteryStatus _BatteryFlag;

        private int _BatteryChargePercent;

        /// <summary>
        /// No range check is made, so the charge percentage is stored exactly as passed, even if it
        /// is outside 0 to 100.
        /// </summary>
        public PowerNotificationReceivedEventArgs(PowerSource powerSource, BatteryStatus batteryFlag, int batteryChargePercent)
        {
            this._PowerSource = powerSource;
            this._BatteryFlag = batteryFlag;
            this._BatteryChargePercent = batteryChargePercent;
        }

        public PowerSource PowerSource
        {
            get
            {
                return this._PowerSource;
            }
        }

        public BatteryStatus BatteryFlag
        {
            get
            {
                return this._BatteryFlag;
            }
        }

        public int BatteryChargePercent
        {
            get
            {
                return this._BatteryChargePercent;
            }
        }
    }
}
