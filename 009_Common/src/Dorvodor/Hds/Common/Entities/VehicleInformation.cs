namespace Dorvodor.Hds.Common.Entities
{
	/// <summary>
	/// A vehicle as the vehicle history lists it.
	/// </summary>
	public class VehicleInformation
	{
		public VehicleName name { get; set; }
	}

	/// <summary>
	/// Year, make and model of a vehicle; null where unknown.
	/// </summary>
	public class VehicleName
	{
		public string year { get; set; }
		public string make { get; set; }
		public string model { get; set; }
	}
}
