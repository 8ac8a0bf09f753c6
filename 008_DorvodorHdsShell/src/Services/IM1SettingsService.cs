/*
 * Read-write gateway credentials, instance and activation identifiers, and a refresh token with
 * its expiry date, plus a separate Save call.
 */
using System;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IM1SettingsService
	{
		string SecureGatewayUsername { get; set; }

		string SecureGatewayPassword { get; set; }

		string InstanceNumber { get; set; }

		string ActivationId { get; set; }

		string ActivationSecret { get; set; }

		string RefreshToken { get; set; }

		DateTime RefreshTokenExpirationDate { get; set; }

		void Save();
	}
}
