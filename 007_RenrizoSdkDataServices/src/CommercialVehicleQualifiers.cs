namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents a commercial vehicle qualifier.
	/// </summary>
	public enum CommercialVehicleQualifiers
	{
		/// <summary>
		/// Specifies the model year.
		/// </summary>
		year,

		/// <summary>
		/// Specifies the vehicle manufacturer's name.
		/// </summary>
		make,

		/// <summary>
		/// Specifies the vehicle model name.
		/// </summary>
		model,

		/// <summary>
		/// Specifies the engine name.
		/// </summary>
		engineName,

		/// <summary>
		/// Specifies the name of the ABS unit.
		/// </summary>
		absName,

		/// <summary>
		/// Specifies the transmission name.
		/// </summary>
		transmissionName
	}
}
