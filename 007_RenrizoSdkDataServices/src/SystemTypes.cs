namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents a vehicle system type.
	/// </summary>
	public enum SystemTypes
	{
		/// <summary>
		/// Anti-lock brake system.
		/// </summary>
		Abs,

		/// <summary>
		/// Engine.
		/// </summary>
		Engine,

		/// <summary>
		/// Transmission.
		/// </summary>
		Transmission
	}
}
