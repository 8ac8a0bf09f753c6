/*
 * Registration and licensing contract. Initialize takes the application id and version. Run and
 * RunAsToken take the client code by ref, so they can write it back. Releasing the license and
 * renewing the key are separate calls.
 */
using System;
using System.Collections.Generic;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IDorvodorRegistrationService
	{
		bool IsRegistered { get; }

		bool IsServiceAvailable { get; }

		bool IsConnected { get; }

		string ProductKey { get; }

		int ProductSerialNumber { get; }

		DateTime ProductExpirationDate { get; }

		string ToolId { get; }

		int ProductKeyLength { get; }

		bool CheckRegistration { get; }

		string RegId { get; }

		void Initialize(int applicationId, Version version);

		bool Run(ref ulong clientCode);

		bool RunAsToken(ref ulong clientCode);

		bool ReleaseSoftwareLicense();

		bool ReleaseSoftwareLicenseAndClearKey();

		int ProductKeyRenew(string productKey, int serialNumber);

		Dictionary<string, string> GetUserDetails();
	}
}
