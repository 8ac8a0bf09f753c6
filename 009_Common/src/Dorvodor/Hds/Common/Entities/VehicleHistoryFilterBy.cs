namespace Dorvodor.Hds.Common.Entities
{
	/// <summary>
	/// Filters the values to fetch vehicle history
	/// </summary>
	public enum VehicleHistoryFilterBy
	{
		/// <summary>
		/// Filter by VIN. Retrieves vehicle history based on the VIN.
		/// </summary>
		Vin,

		/// <summary>
		/// Filter by Unit Number. Retrieves vehicle history based on the unit number.
		/// </summary>
		UnitNumber,

		/// <summary>
		/// Filter by date: one of the date filters of HdsConstants, or a custom start and end date.
		/// </summary>
		Date
	}
}
