using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Entities
{
    /// <summary>
    /// The module being troubleshot: its vehicle id options, its protocols and whether its licence includes vehicle identifying options.
    /// </summary>
    public class TroubleshootingModule
    {
        public string Id { get; set; }

        public VehicleIdOptions VehicleIdOptions { get; set; }

        public List<ModuleProtocol> Protocols { get; set; } = new List<ModuleProtocol>();

        public bool IsVehicleIdentifyingOptionsIncludedLicense { get; set; }
    }

    public class VehicleIdOptions
    {
        public bool IsSkipToFaultModuleEnabled { get; set; }
    }

    public class ModuleProtocol
    {
        public string Name { get; set; }

        /// <summary>
        /// True once the protocol has been tried against the vehicle.
        /// </summary>
        public bool Learned { get; set; }
    }
}
