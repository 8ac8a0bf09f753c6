using System;

namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// The fleet-management options on VINs: whether forms need a VIN and whether it must pass its check digit.
    /// </summary>
    public static class FleetManagementAccessControl
    {
        private static bool isFormsNeedVinChecked = true;

        public static event EventHandler NeedVehicleVinChanged;

        public static bool ForceValidVin { get; set; }

        public static bool IsFormsNeedVinChecked
        {
            get => isFormsNeedVinChecked;
            set
            {
                isFormsNeedVinChecked = value;
                NeedVehicleVinChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
