/*
 * Two calls that return M1Result, plus an access token and an access id to read.
 */
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IM1AuthService
	{
		string AccessToken { get; }

		string M1NativeAccessId { get; }

		M1Result ProvisionInstance();

		M1Result AppAuthenticate();
	}
}
