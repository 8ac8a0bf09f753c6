/*
 * Names the datapoints the light and medium truck preconditions read, each joined to the
 * Dorvodor.Xvds Udi member that stands for the same reading.
 */
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Plugin.Lmt.Entities
{
    public static class SupportedUdis
    {
        public const Udi BatteryPotentialVoltage = Udi.BatteryVolts;
        public const Udi DPFRegenerationInhibitStatus = Udi.DpfActiveRegenerationInhibitedStatus;
        public const Udi WheelBasedSpeedFrontAxleR8 = Udi.WheelSpeedLeftFront;
        public const Udi WheelBasedSpeedFrontAxle2R8 = Udi.WheelSpeedRightFront;
        public const Udi WheelBasedSpeedRearAxleR8 = Udi.WheelSpeedLeftRear;
        public const Udi WheelBasedSpeedRearAxle2R8 = Udi.WheelSpeedRightRear;
        public const Udi ParkBrakeSwitch85 = Udi.ParkingBrakeSwitch;
        public const Udi ShiftSelectorPosition = Udi.TransmissionCurrentRange;
        public const Udi CurrentGear = Udi.GearSelected;
        public const Udi EngineSpeedR3 = Udi.EngineSpeed;
        public const Udi GasolineParticulateFilterTemperature = Udi.DownstreamDpfTemp;
        public const Udi GasolineParticulateFilter1LoadingState = Udi.DpfLoadingState;
        public const Udi EngineExhaustGasTemperature = Udi.ExhaustGasTemp;
        public const Udi TransmissionNeutralStartStatus = Udi.CrankRequestSignal;
        public const Udi BrakeSwitch2 = Udi.BrakeSwitch;
        public const Udi TransmissionOilTemperature = Udi.TransmissionFluidTemp;
        public const Udi ESCVehicleSpeedR3 = Udi.VehicleSpeed;
        public const Udi EngineCoolantTemperature = Udi.EngineCoolantTemperature;
        public const Udi RemoteBatteryLevel1 = Udi.DefTankLevel;
        public const Udi VehicleECMIdleShutdownStatus = Udi.IdleShutdownEnable;
    }
}
