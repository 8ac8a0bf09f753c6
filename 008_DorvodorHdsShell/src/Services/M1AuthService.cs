using System;
using System.Globalization;
using System.Linq;
using Renrizo.Sdk.DataServices;
using Renrizo.Sdk.DataServices.Authorization;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Properties;

namespace Dorvodor.Hds.Shell.Services
{
	/// <summary>
	/// Registers this installation as a native M1 instance (kept in IM1SettingsService) and signs it in, keeping the access token.
	/// </summary>
	public class M1AuthService : IM1AuthService
	{
		private readonly IM1SettingsService settings;
		private readonly M1AuthHttpClient client = new M1AuthHttpClient();
		private M1Endpoint[] endpoints;

		public M1AuthService(IM1SettingsService settings)
		{
			this.settings = settings;
		}

		public string AccessToken { get; private set; }

		public string M1NativeAccessId => Settings.Default.M1NativeAccessId;

		public M1Result ProvisionInstance()
		{
			var register = client.RegisterInstance(Endpoint(M1AuthDiscoveryIds.RegisterInstance), new M1NativeRegisterRequest(Environment.MachineName, "desktop") { InstanceName = Environment.MachineName }, M1NativeAccessId, Settings.Default.M1NativeAccessSecret);
			if (!register.WasSuccessful)
				return new M1Result(register);
			var activate = client.ActivateInstance(Endpoint(M1AuthDiscoveryIds.ActivateInstance), new M1NativeActivateRequest(register.Data.InstanceNumber), M1NativeAccessId, Settings.Default.M1NativeAccessSecret);
			if (activate.WasSuccessful)
			{
				settings.InstanceNumber = register.Data.InstanceNumber;
				settings.ActivationId = activate.Data.ActivationId;
				settings.ActivationSecret = activate.Data.ActivationSecret;
				settings.RefreshToken = null;
				settings.Save();
			}
			return new M1Result(activate);
		}

		/// <summary>
		/// Refreshes the token while the stored refresh token lasts, else authorizes the instance anew (provisioning it first if it has none).
		/// </summary>
		public M1Result AppAuthenticate()
		{
			if (string.IsNullOrEmpty(settings.ActivationId))
			{
				var provision = ProvisionInstance();
				if (!provision.Success)
					return provision;
			}
			M1Response<M1NativeTokenResponse> token = null;
			if (!string.IsNullOrEmpty(settings.RefreshToken) && settings.RefreshTokenExpirationDate > DateTime.UtcNow)
				token = client.RequestNativeRefreshToken(Endpoint(M1AuthDiscoveryIds.RequestNativeRefreshToken), new M1NativeRefreshTokenRequest(settings.RefreshToken, M1NativeAccessId), settings.ActivationId, settings.ActivationSecret);
			if (token == null || !token.WasSuccessful)
			{
				var code = client.AuthorizeInstance(Endpoint(M1AuthDiscoveryIds.AuthorizeInstance), new M1NativeAuthorizeRequest(settings.InstanceNumber, M1NativeAccessId), settings.ActivationId, settings.ActivationSecret);
				if (!code.WasSuccessful)
					return new M1Result(code);
				token = client.RequestNativeToken(Endpoint(M1AuthDiscoveryIds.RequestNativeToken), new M1NativeTokenRequest(code.Data.Code, M1NativeAccessId), settings.ActivationId, settings.ActivationSecret);
			}
			if (token.WasSuccessful)
			{
				AccessToken = token.Data.AccessToken;
				settings.RefreshToken = token.Data.RefreshToken;
				settings.RefreshTokenExpirationDate = DateTime.TryParse(token.Data.ExpirationDateTimeUtc, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime expires) ? expires : DateTime.MinValue;
				settings.Save();
			}
			return new M1Result(token);
		}

		private Uri Endpoint(string id)
		{
			if (endpoints == null)
			{
				var ids = new[] { M1AuthDiscoveryIds.RegisterInstance, M1AuthDiscoveryIds.ActivateInstance, M1AuthDiscoveryIds.AuthorizeInstance, M1AuthDiscoveryIds.RequestNativeToken, M1AuthDiscoveryIds.RequestNativeRefreshToken };
				endpoints = client.DiscoverEndpoints(new Uri(Settings.Default.M1AuthServiceUrl), ids).Data?.Endpoints;
			}
			return endpoints?.FirstOrDefault(e => e.Name == id)?.Uri ?? throw new InvalidOperationException("M1 endpoint not found: " + id);
		}
	}
}
