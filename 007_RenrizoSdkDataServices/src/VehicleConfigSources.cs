namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Supported VCS categories.
	/// </summary>
	public enum VehicleConfigSources
	{
		/// <summary>
		/// United States.
		/// </summary>
		m1,

		/// <summary>
		/// VCS North America.
		/// </summary>
		vcs,

		/// <summary>
		/// Commercial Trucks and Medium Duty.
		/// </summary>
		ctm,

		/// <summary>
		/// Haynes Pro (AAM).
		/// </summary>
		hp,

		/// <summary>
		/// Aftermarket Catalog Exchange Data Service (ACES).
		/// </summary>
		aces,

        /// <summary>
        /// Vehicle Configuration by VIN
        /// </summary>
        vin
	}
}
