/*
 * Machine verification, blocking or as a Task, plus an integer grace period.
 */
using System.Threading.Tasks;

namespace Dorvodor.Hds.Shell.Services
{
	public interface IFleetService
	{
		int VerificationGracePeriod { get; }

		bool VerifyMachine();

		Task<bool> VerifyMachineAsync();
	}
}
