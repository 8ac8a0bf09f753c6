namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Represents a product line.
	/// </summary>
	public enum ProductLines
	{
		/// <summary>
		/// Consumer repair content.
		/// </summary>
		Consumer,

		/// <summary>
		/// Commercial repair content.
		/// </summary>
		Commercial,

		/// <summary>
		/// All repair content.
		/// </summary>
		All
	}
}
