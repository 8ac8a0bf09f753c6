using System;
using System.Xml.Serialization;

namespace Dorvodor.Hds.Shell.Models
{
	/// <summary>
	/// This object contains all settings which are Tech-level settings (as opposed to user-level).
	/// </summary>
	[Serializable]
	[XmlRoot("settings")]
	public class M1SettingsFields
	{
		#region Declarations

		#endregion


		#region Public Properties

		/// <summary>
		/// Gets or sets the username of the secure service gateway.
		/// </summary>
		[XmlElement("secureGatewayUsername")]
		public string SecureGatewayUsername { get; set; }


		/// <summary>
		/// Gets or sets the password of the secure service gateway.
		/// </summary>
		[XmlElement("secureGatewayPassword")]
		public string SecureGatewayPassword { get; set; }


		/// <summary>
		/// The instance number used for ESC
		/// </summary>
		[XmlElement("instanceNumber")]
		public string InstanceNumber { get; set; }

		/// <summary>
		/// The activationId which is stored in the config file
		/// </summary>
		[XmlElement("activationId")]
		public string ActivationId { get; set; }

		/// <summary>
		/// The activationSecret is used as our password
		/// </summary>
		[XmlElement("activationSecret")]
		public string ActivationSecret { get; set; }

		/// <summary>
		/// refresh token used for login
		/// </summary>
		[XmlElement("refreshToken")]
		public string RefreshToken { get; set; }

		/// <summary>
		/// expiration date of the refreshToken
		/// </summary>
		[XmlElement("refreshTokenExpirationDate")]
		public DateTime RefreshTokenExpirationDate { get; set; }
		#endregion

		#region Private Methods

		#endregion
	}
}
