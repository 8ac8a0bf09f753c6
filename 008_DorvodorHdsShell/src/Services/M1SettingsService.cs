using System;
using System.IO;
using System.Xml.Serialization;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
	/// <summary>
	/// Keeps the M1 gateway credentials and tokens (M1SettingsFields) in M1Settings.xml in the common application data folder.
	/// </summary>
	public class M1SettingsService : IM1SettingsService
	{
		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(M1SettingsFields));

		private readonly M1SettingsFields fields;

		private static string FilePath => Path.Combine(Paths.CommonApplicationData, "M1Settings.xml");

		public M1SettingsService()
		{
			fields = new M1SettingsFields();
			if (File.Exists(FilePath))
				using (var stream = File.OpenRead(FilePath))
					fields = (M1SettingsFields)Serializer.Deserialize(stream);
		}

		public string SecureGatewayUsername { get => fields.SecureGatewayUsername; set => fields.SecureGatewayUsername = value; }

		public string SecureGatewayPassword { get => fields.SecureGatewayPassword; set => fields.SecureGatewayPassword = value; }

		public string InstanceNumber { get => fields.InstanceNumber; set => fields.InstanceNumber = value; }

		public string ActivationId { get => fields.ActivationId; set => fields.ActivationId = value; }

		public string ActivationSecret { get => fields.ActivationSecret; set => fields.ActivationSecret = value; }

		public string RefreshToken { get => fields.RefreshToken; set => fields.RefreshToken = value; }

		public DateTime RefreshTokenExpirationDate { get => fields.RefreshTokenExpirationDate; set => fields.RefreshTokenExpirationDate = value; }

		public void Save()
		{
			Directory.CreateDirectory(Paths.CommonApplicationData);
			using (var stream = File.Create(FilePath))
				Serializer.Serialize(stream, fields);
		}
	}
}
