namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents a content available in a particular country.
	/// </summary>
	public enum Countries
	{
		/// <summary>
		/// US content.
		/// </summary>
		US,

		/// <summary>
		/// UK content.
		/// </summary>
		GB
	}
}
