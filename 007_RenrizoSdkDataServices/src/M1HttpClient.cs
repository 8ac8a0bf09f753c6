namespace Renrizo.Sdk.DataServices
{
	/// <summary>
	/// Delegate definition for all methods that want to handle response to asynchronous requests.
	/// </summary>
	/// <typeparam name="T">Type is inferred by the instances of the methods created when using callbacks.</typeparam>
	/// <param name="result"></param>
	public delegate void M1HttpClientCallback<T>(T result)
		where T : class;
}
