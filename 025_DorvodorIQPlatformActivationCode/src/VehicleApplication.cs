using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// Defines a vehicle application.
    /// </summary>
    public class VehicleApplication
    {
        private ApplicationId applicationId;
        private int usageCount;
        private int maxUsageCount;
        private int moduleId;
        private string description;
        private string make;
        private string name;
        private bool isSuite;
        private RegistrationStatus status;
        private Version version;
        private List<VehicleApplication> suiteApplications;

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleApplication"/> class.
        /// </summary>
        /// <param name="applicationId">Applicaiton ID of the activation code.</param>
        /// <param name="moduleId">Corresponds to the module ID that is installed.</param>
        /// <param name="description">Module description.</param>
        /// <param name="version">Module version.</param>
        /// <param name="status">Module registration status.</param>
        /// <param name="usageCount">Module usage count.</param>
        /// <param name="maxUsageCount">Module maximum usage count.</param>
        /// <param name="isSuite">if set to <c>true</c> the application is a suite application.</param>
        /// <param name="name">Module name.</param>
        /// <param name="make">Vehicle make.</param>
        public VehicleApplication(ApplicationId applicationId, int moduleId, string description, Version version, RegistrationStatus status, int usageCount, int maxUsageCount, bool isSuite, string name, string make)
        {
            this.applicationId = applicationId;
            this.moduleId = moduleId;
            this.description = description;
            this.version = version;
            this.status = status;
            this.usageCount = usageCount;
            this.maxUsageCount = maxUsageCount;
            this.isSuite = isSuite;
            this.name = name;
            this.make = make;
            this.suiteApplications = new List<VehicleApplication>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleApplication"/> class.
        /// </summary>
        /// <param name="moduleId">Corresponds to the module ID that is installed.</param>
        /// <param name="description">Module description.</param>
        /// <param name="version">Module version.</param>
        /// <param name="status">Module registration status.</param>
        /// <param name="usageCount">Module usage count.</param>
        /// <param name="maxUsageCount">Module maximum usage count.</param>
        /// <param name="isSuite">if set to <c>true</c> the application is a suite application.</param>
        /// <param name="name">Module name.</param>
        /// <param name="make">Vehicle make.</param>
        public VehicleApplication(int moduleId, string description, Version version, RegistrationStatus status, int usageCount, int maxUsageCount, bool isSuite, string name, string make)
        {
            this.moduleId = moduleId;
            this.description = description;
            this.version = version;
            this.status = status;
            this.usageCount = usageCount;
            this.maxUsageCount = maxUsageCount;
            this.isSuite = isSuite;
            this.name = name;
            this.make = make;
            this.suiteApplications = new List<VehicleApplication>();
        }


        /// <summary>
        /// Gets the application ID.
        /// </summary>
        /// <value>The ID of the application.</value>
        public ApplicationId ApplicationId
        {
            get { return applicationId; }
        }

        /// <summary>
        /// Gets the module ID of the installed application.
        /// </summary>
        /// <value>The ID of the application.</value>
        public int ModuleId
        {
            get { return moduleId; }
        }

        /// <summary>
        /// Gets the application description.
        /// </summary>
        /// <value>The description of the module.</value>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Gets the module usage count.
        /// </summary>
        /// <value>The application usage count - zero if registered.</value>
        public int UsageCount
        {
            get { return usageCount; }
        }

        /// <summary>
        /// Gets the maximum usage count for evaluation or dormant registered applications.
        /// </summary>
        /// <value>The maximum usage count.</value>
        public int MaxUsageCount
        {
            get { return maxUsageCount; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public Version Version
        {
            get
            {
                if (version == null)
                {
                    version = new Version(0, 0);
                }

                return version;
            }
        }

        /// <summary>
        /// Gets the manufacturer or supplier of the application.
        /// </summary>
        /// <value>The application manufacturer or supplier.</value>
        public string Make
        {
            get { return make; }
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The application name.</value>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the registration status of the application.
        /// </summary>
        /// <value>The application registration status.</value>
        public RegistrationStatus RegistrationStatus
        {
            get { return status; }
        }

        /// <summary>
        /// Gets a value indicating whether the application is a suite.
        /// </summary>
        /// <value>True if the application is a suite, otherwiase false.</value>
        public bool IsSuite
        {
            get { return isSuite; }
        }

        /// <summary>
        /// Gets a value indicating whether the application is expired.
        /// </summary>
        /// <value>True if the application is expired, otherwise false.</value>
        public bool IsExpired
        {
            get
            {
                if (status != RegistrationStatus.Evaluation)
                {
                    return false;
                }

                return this.usageCount >= this.maxUsageCount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the application is registered.
        /// </summary>
        /// <value>True if the application is registered, otherwise false.</value>
        public bool IsRegistered
        {
            get { return this.status == RegistrationStatus.Registered; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the application suite applications should be shown.
        /// </summary>
        /// <value>True if the application suite applications should be shown, otherwise false.</value>
        public bool ShowSuiteApplications { get; internal set; }

        /// <summary>
        /// Gets the suite applications.
        /// </summary>
        /// <value>The list of suite applications.</value>
        public IList<VehicleApplication> SuiteApplications
        {
            get { return this.suiteApplications; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0} {1}", this.Name, this.Version);
        }
    }
}
