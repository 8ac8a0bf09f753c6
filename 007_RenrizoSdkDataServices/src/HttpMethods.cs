namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Supported HTTP Methods.
	/// </summary>
	public enum HttpMethods
	{
		/// <summary>
		/// GET request.
		/// </summary>
		GET,

		/// <summary>
		/// POST request.
		/// </summary>
		POST
	}
}
