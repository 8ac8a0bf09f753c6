/*
 * Names the datapoints the Torronix preconditions read, each joined to the Dorvodor.Xvds Udi
 * member that stands for the same reading.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Torronix
{
    public static class UdiDefinitions
    {
        public const Udi MOTOR_SPEED = Udi.EngineSpeed;
        public const Udi VEHICLE_SPEED = Udi.VehicleSpeed;
        public const Udi SYSTEM_VOLTAGE = Udi.BatteryVolts;
        public const Udi MOTOR_OIL_TEMP = Udi.EngineOilTemperature;
        public const Udi PERCENT_DEMAND = Udi.AcceleratorPedalPosition;
        public const Udi MVP_COOLANT_TEMP = Udi.EngineCoolantTemperature;
        public const Udi RED_DEF_LEVEL_PCNT = Udi.DefTankLevel;
        public const Udi TRANSMISSION_GEAR_POSITION = Udi.TransmissionCurrentRange;
        public const Udi DEF_HEATING_VALVE_DUTY_CYCLE = Udi.DefTankCoolantValveCommandedPosition;
        public const Udi PARKING_BRAKE_SWITCH = Udi.ParkingBrakeSwitch;
        public const Udi TRANSMISSION_OUTPUT_SPEED = Udi.TransmissionOutputShaftSpeed;
    }
}
