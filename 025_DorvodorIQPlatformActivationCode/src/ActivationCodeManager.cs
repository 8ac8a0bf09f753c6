using System;
using System.Collections.Generic;
using System.Text;

namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// The activation codes decoder manager.
    /// </summary>
    public static class ActivationCodeManager
    {
        private static object syncObject = new object();
        private static int lastResult;


        public static int LastResult
        {
            get { return lastResult; }
        }


        public static ProductId ProductId
        {
            get
            {
                short productId = 0;
                lastResult = NativeMethods.GetDeviceProductID(ref productId);

                if (lastResult != (int)ActivationCodeManagerErrorCode.SUCCESS)
                {
                    return ProductId.None;
                }

                return (ProductId)productId;
            }
        }

        /// <summary>
        /// Gets the installed application corresponding to the specified applicaiton ID.
        /// </summary>
        /// <param name="applicationId">The application ID corresponding to an installed application.</param>
        /// <returns>The installed application corresponding to the specified applicaiton ID.</returns>
        public static VehicleApplication GetInstalledApplication(ApplicationId applicationId)
        {
            foreach (VehicleApplication application in GetInstalledApplications())
            {
                if (application.ApplicationId == applicationId)
                {
                    return application;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the installed application corresponding to the specified applicaiton ID.
        /// </summary>
        /// <param name="applicationId">The application ID corresponding to an installed application.</param>
        /// <returns>The installed application corresponding to the specified applicaiton ID.</returns>
        public static VehicleApplication GetInstalledApplication(int applicationId)
        {
            return GetInstalledApplication((ApplicationId)applicationId);
        }

        /// <summary>
        /// Gets the installed application corresponding to the specified applicaiton make.
        /// </summary>
        /// <param name="make">The application make.</param>
        /// <returns>The installed application corresponding to the specified applicaiton make.</returns>
        public static VehicleApplication GetInstalledApplicationByMake(string make)
        {
            VehicleApplication application = null;

            lock (syncObject)
            {
                byte major;
                byte minor;
                short usageCount;
                short maxUsageCount;
                short status;
                int moduleId;
                StringBuilder description = new StringBuilder(256);

                lastResult = NativeMethods.GetModuleDefinitionByMake(
                    Encoding.UTF8.GetBytes(make + "\0"),
                    out moduleId,
                    description,
                    (short)description.Capacity,
                    out major,
                    out minor,
                    out status,
                    out usageCount,
                    out maxUsageCount);

                if (lastResult == (int)ActivationCodeManagerErrorCode.SUCCESS)
                {
                    application = new VehicleApplication(moduleId, description.ToString(), new Version(major, minor), (RegistrationStatus)status, usageCount, maxUsageCount, false, null, make);
                }
            }

            return application;
        }


        /// <summary>
        /// Creates a new module definition.
        /// </summary>
        /// <param name="productId">IQ product ID.</param>
        /// <param name="application">Vehicle application.</param>
        /// <returns>True if the module was created, false otherwise.</returns>
        public static bool CreateModuleDefinition(short productId, VehicleApplication application)
        {
            lastResult = NativeMethods.CreateModuleDefinition(
                application.Name,
                application.Description,
                application.ModuleId,
                application.Make,
                productId,
                (byte)application.Version.Major,
                (byte)application.Version.Minor,
                (short)application.UsageCount);
            return lastResult == (int)ActivationCodeManagerErrorCode.SUCCESS;
        }

        /// <summary>
        /// Deletes a module definition.
        /// </summary>
        /// <param name="moduleId">Module ID.</param>
        /// <returns>True if the module was deleted, false otherwise.</returns>
        public static bool DeleteModuleDefinition(int moduleId)
        {
            lastResult = NativeMethods.DeleteModuleDefinition(moduleId);
            return lastResult == (int)ActivationCodeManagerErrorCode.SUCCESS;
        }


        /// <summary>
        /// Initializes the data file.
        /// </summary>
        /// <param name="productId">Product ID.</param>
        /// <param name="path">Data file path.</param>
        /// <param name="productName">Product name.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public static bool InitializeDataFile(short productId, string path, string productName)
        {
            lastResult = NativeMethods.Initialize(productId, path, productName);
            return lastResult == (int)ActivationCodeManagerErrorCode.SUCCESS;
        }

        /// <summary>
        /// Deletes the data file.
        /// </summary>
        /// <returns>True if the file was successfully deleted, false otherwise.</returns>
        public static bool DeleteDataFile()
        {
            lastResult = NativeMethods.UnInstallDataFile();
            return lastResult == (int)ActivationCodeManagerErrorCode.SUCCESS;
        }

        /// <summary>
        /// Gets the installed applications.
        /// </summary>
        /// <returns>The installed applications.</returns>
        public static IList<VehicleApplication> GetInstalledApplications()
        {
            lock (syncObject)
            {
                byte major;
                byte minor;
                short usageCount;
                short maxUsageCount;
                short status;
                int moduleId;
                short count;
                short productId;
                StringBuilder description = new StringBuilder(256);
                List<VehicleApplication> applications = new List<VehicleApplication>();

                lastResult = NativeMethods.GetInstalledModulesCount(out count);

                for (short i = 0; i < count; i++)
                {
                    lastResult = NativeMethods.GetModuleDefinitionByIndex(
                        i,
                        out productId,
                        out moduleId,
                        description,
                        (short)description.Capacity,
                        out major,
                        out minor,
                        out status,
                        out usageCount,
                        out maxUsageCount);

                    VehicleApplication application = new VehicleApplication(
                            ApplicationId.None,
                            moduleId,
                            description.ToString(),
                            new Version(major, minor),
                            (RegistrationStatus)status,
                            usageCount,
                            maxUsageCount,
                            false,
                            null,
                            null);

                    applications.Add(application);
                }

                return applications;
            }
        }
    }
}
