namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Supported VCS targets.
	/// </summary>
	public enum VehicleConfigTargets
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
		aces
	}
}
