using System;
using System.Collections.Generic;
using System.Linq;
using Dorvodor.IQ.Platform.ActivationCodeDecoder;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// The IQ activation codes (025 ActivationCodeManager) of the device's installed applications.
    /// </summary>
    internal class ActivationCodeManagerService : IActivationCodeManagerService
    {
        /// <summary>
        /// Whether an installed application holds a registered (activated) licence that has not expired.
        /// </summary>
        public bool Activated => GetInstalledApplications().Any(a => a.IsRegistered && !a.IsExpired);

        public bool CreateModuleDefinition(short productId, VehicleApplication application) => ActivationCodeManager.CreateModuleDefinition(productId, application);

        public bool DeleteDataFile() => ActivationCodeManager.DeleteDataFile();

        public bool InitializeDataFile(short productId, string path, string productName) => ActivationCodeManager.InitializeDataFile(productId, path, productName);

        public IList<VehicleApplication> GetInstalledApplications() => ActivationCodeManager.GetInstalledApplications();

        public IList<VehicleApplication> GetAllVehicleApplications()
        {
            var applications = GetInstalledApplications().ToList();
            foreach (ModuleId module in Enum.GetValues(typeof(ModuleId)))
            {
                if (module != ModuleId.None && applications.All(a => a.ModuleId != (int)module))
                {
                    applications.Add(new VehicleApplication((int)module, module.ToString(), new Version(0, 0), RegistrationStatus.NotInstalled, 0, 0, false, module.ToString(), null));
                }
            }
            return applications;
        }
    }
}
