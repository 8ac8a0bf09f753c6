namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Specifies the protocols that RepairConnect supports.
	/// </summary>
	public enum RepairConnectProtocols
	{
		/// <summary>
		/// American Heavy trucks.
		/// </summary>
		J1708 = 1,

		/// <summary>
		/// North American and Asian Heavy and Medium trucks.
		/// </summary>
		J1939 = 2,

		/// <summary>
		/// Cars and light trucks.
		/// </summary>
		OBD2 = 3,

		/// <summary>
		/// Manufacturer specific.
		/// </summary>
		OEM = 4
	}
}
