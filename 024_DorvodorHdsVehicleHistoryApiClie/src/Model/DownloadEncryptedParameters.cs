namespace Dorvodor.Hds.VehicleHistoryApi.Client.Model
{
	/// <summary>
	/// What DownloadEncrypted posts: the encrypted data, its content type, the address (absolute or relative to the
	/// service) and the client certificate file presented with it.
	/// </summary>
	public class DownloadEncryptedParameters
	{
		public DownloadEncryptedParameters(string url, string certificatePath, string contentType, string encryptedData)
		{
			Url = url;
			CertificatePath = certificatePath;
			ContentType = contentType;
			EncryptedData = encryptedData;
		}

		public string Url { get; }
		public string CertificatePath { get; }
		public string ContentType { get; }
		public string EncryptedData { get; }
	}
}
